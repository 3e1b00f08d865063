/*
 * Holds the state of a search result view: the searched text arrives as a SendSearchedText message
 * through the default Messenger, and setting SearchResult turns the DMS documents into the rows of
 * Documents.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Utility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using LandaTia.Utility.MvvmMessenging;
using OpenBeeApi.WSRestV2Response.Search;

namespace LandaTia.ViewModel
{
    /// <summary>
    /// ViewModel for SearchResultUserControl: the searched text and the documents found
    /// </summary>
    public class SearchResultViewModel : ViewModelBase
    {
        private ObResponseSearchGet _searchResult;
        /// <summary>
        /// Starts empty so the grid has a list to bind to before any result is set.
        /// </summary>
        private List<SearchResultDocuments> _documents = new List<SearchResultDocuments>();
        private string _searchedText = string.Empty;

        public SearchResultViewModel()
        {
            // Registering in the constructor means only messages sent after this view model is
            // created reach it.
            Messenger.Default.Register<SendSearchedText>(this, OnSendSearchedText);
        }

        #region properties

        /// <summary>
        /// Answer of the DMS (null after an error); fills Documents
        /// </summary>
        public ObResponseSearchGet SearchResult
        {
            get { return _searchResult; }
            set
            {
                _searchResult = value;
                // A null answer gives an empty list instead of null, so the grid is cleared; each
                // Document is copied field by field into a row, and Documents raises its own
                // notification before SearchResult does.
                Documents = (value?.documents ?? Enumerable.Empty<Document>()).Select(d => new SearchResultDocuments
                {
                    IdDocument = d.id,
                    Name = d.name,
                    Extension = d.extension,
                    Path = d.path,
                    Type = d.type,
                    Date = d.date
                }).ToList();
                RaisePropertyChanged(() => SearchResult);
            }
        }

        public List<SearchResultDocuments> Documents
        {
            get { return _documents; }
            set
            {
                _documents = value;
                RaisePropertyChanged(() => Documents);
            }
        }

        public string SearchedText
        {
            get { return _searchedText; }
            set
            {
                _searchedText = value;
                RaisePropertyChanged(() => SearchedText);
            }
        }

        #endregion

        private void OnSendSearchedText(SendSearchedText message)
        {
            SearchedText = message.SendSearchText;
        }
    }
}
