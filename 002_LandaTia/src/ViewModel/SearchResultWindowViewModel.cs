/*
 * Drives a search results window. On construction it shows a loader and runs the search on a
 * background thread. The worker broadcasts the searched text and stores the search response in the
 * view model behind the supplied user control. When the worker finishes, the loader is hidden and
 * the string "ReloadResult" is sent through the default messenger. A close command raises
 * RequestClose so whatever holds this view model can close the window. A failed search is shown in
 * a message box, logged, and stored as a null result.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using OpenBeeApi.WSRestV2Response.Search;
using LandaTia.Controls;
using GalaSoft.MvvmLight.Command;
using Common.Utility;
using System.Windows;
using Common;
using System.ComponentModel;
using LandaTia.CustomControls.CustomMessageBox;
using LandaTia.ViewModel.Api;
using LandaTia.Utility;
using LandaTia.Utility.MvvmMessenging;

namespace LandaTia.ViewModel
{
    public class SearchResultWindowViewModel : ViewModelBase
    {
        private SearchResultViewModel _searchRstViewModel;
        private SearchResultUserControl _searchResultUserControl;
        private string _searchedText = string.Empty;
        private string _error = string.Empty;

        #region constuctors
        public SearchResultWindowViewModel(SearchResultUserControl searchControl, string searchedText)
        {
            LoaderVisibility = Visibility.Visible;
            _searchedText = searchedText;
            _searchResultUserControl = searchControl;
            // If the control's DataContext is not a SearchResultViewModel, this is null and DoWork
            // skips storing the result.
            _searchRstViewModel = searchControl.DataContext as SearchResultViewModel;

            // The worker is only a local; starting it here makes the search begin as soon as the
            // view model is built, with the loader already visible from the first line.
            BackgroundWorker backgroundWorkerSearchResult = new BackgroundWorker();
            backgroundWorkerSearchResult.DoWork += BackgroundWorkerSearchResult_DoWork;
            backgroundWorkerSearchResult.RunWorkerCompleted += BackgroundWorkerSearchResult_RunWorkerCompleted;
            backgroundWorkerSearchResult.RunWorkerAsync();
        }
        #endregion

        #region backgroung worker
        void BackgroundWorkerSearchResult_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           // Completion runs after DoWork whether the search returned a response or null, so the
           // loader is hidden in both cases.
           LoaderVisibility = Visibility.Collapsed;
    
            Messenger.Default.Send("ReloadResult");
        }

        /// <summary>
        /// exec the recherche
        /// </summary>
        void BackgroundWorkerSearchResult_DoWork(object sender, DoWorkEventArgs e)
        {
            // The text is broadcast before the search call, so listeners receive it even when the
            // search fails.
            SendSearchedText message = new SendSearchedText();
            message.SendSearchText = _searchedText;
            Messenger.Default.Send(message);
            if (_searchRstViewModel != null)
                _searchRstViewModel.SearchResult = GetSearchResult();
        }
        #endregion

        #region properties
        public string Title
        {
            get
            {
                return Resources.Config.AppTitle;
            }
        }

        public string CloseButtonContent
        {
            get
            {
                return I18n._("LandaTia.ButtonClose");

            }
        }
        #endregion

        #region event
        /// <summary>
        /// Close event
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// Fire event to close window
        /// </summary>
        protected void OnRequestClose()
        {
            if (RequestClose != null)
                RequestClose(this, EventArgs.Empty);
        }
        #endregion

        #region Command
        private RelayCommand _closeCommand;

        public System.Windows.Input.ICommand CloseCommand
        {
            // The command is created on first access and the same instance is returned afterwards.
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(CloseClick)); }
        }

        private void CloseClick()
        {
            OnRequestClose();
        }
        #endregion

        #region rest ws
        ObResponseSearchGet GetSearchResult()
        {
            try
            {
                // Search can write an error key into _error through the ref parameter; the catch
                // block translates that key as the message shown to the user.
                return DmsHelper.Search(_searchedText, ref _error);
            }
            catch (Exception exc)
            {
                // This runs on the worker thread, because GetSearchResult is only called from
                // DoWork.
                CustomMessageBox.Show(I18n._(_error), I18n._("LandaTia.MainWindow.Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                LogFileManager.Error("An error occured when searching documents", this.GetType(), exc);
            }
            return null;
        }
        #endregion

        #region loader
        private Visibility _loaderVisiblity;
        public Visibility LoaderVisibility
        {
            get
            {
                return _loaderVisiblity;
            }
            set
            {
                _loaderVisiblity = value;
                // Change notification is raised on every set, even when the value is unchanged.
                base.RaisePropertyChanged(() => LoaderVisibility);
            }
        }
        #endregion
    }
}
