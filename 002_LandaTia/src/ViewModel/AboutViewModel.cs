/*
 * Backs an About view. The constructor wires the website command, then fills every label once from
 * the executable's file version, the shared Resources.Config values and translated text. Each
 * label setter raises a property-change notification, so bound controls show values set after
 * construction. SearchConfiguration.Reload runs before any label is built. AboutWindowViewModel
 * only exposes the application title for the hosting window.
 */
using Common;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Input;

namespace LandaTia.ViewModel
{
    public class AboutViewModel : ViewModelBase
    {
        /// <summary>
        /// Bound command that opens the configured client website through OnHyperlinkWebSite.
        /// </summary>
        public ICommand HyperlinkWebSite { get; set; }

        private string _labelVersion;
        /// <summary>
        /// Setters store and notify even when the new value equals the old one.
        /// </summary>
        public string LabelVersion
        {
            get { return _labelVersion; }
            set
            {
                _labelVersion = value;
                RaisePropertyChanged(() => LabelVersion);
            }
        }
        private string _labelProduct;
        public string LabelProduct
        {
            get { return _labelProduct; }
            set
            {
                _labelProduct = value;
                RaisePropertyChanged(() => LabelProduct);
            }
        }
        private string _labelSearch;
        public string LabelSearch
        {
            get { return _labelSearch; }
            set
            {
                _labelSearch = value;
                RaisePropertyChanged(() => LabelSearch);
            }
        }
        private string _labelCopyright;
        public string LabelCopyright
        {
            get { return _labelCopyright; }
            set
            {
                _labelCopyright = value;
                RaisePropertyChanged(() => LabelCopyright);
            }
        }
        private string _textHyperlink;
        public string TextHyperlink
        {
            get { return _textHyperlink; }
            set
            {
                _textHyperlink = value;
                RaisePropertyChanged(() => TextHyperlink);
            }
        }
        private string _textHyperlinkSyviRio;
        public string TextHyperlinkSyviRio
        {
            get { return _textHyperlinkSyviRio; }
            set
            {
                _textHyperlinkSyviRio = value;
                RaisePropertyChanged(() => TextHyperlinkSyviRio);
            }
        }
        private string _textBlockSupport;
        public string TextBlockSupport
        {
            get { return _textBlockSupport; }
            set
            {
                _textBlockSupport = value;
                RaisePropertyChanged(() => TextBlockSupport);
            }
        }
        private string _hyperlink;
        public string Hyperlink
        {
            get { return _hyperlink; }
            set
            {
                _hyperlink = value;
                RaisePropertyChanged(() => Hyperlink);
            }
        }
        public AboutViewModel()
        {
            // The command is created before Traduction runs, so it exists when the labels are
            // filled.
            HyperlinkWebSite = new RelayCommand(OnHyperlinkWebSite);
            Traduction();
        }
        private void Traduction()
        { 
            SearchConfiguration.Reload();
            // The full file version string supplies the suffix after the last dot.
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            LabelVersion = "Version " + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart
                                   + "." + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart
                                   + "." + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileBuildPart
                                   + "-" + version.Remove(0, version.LastIndexOf('.') + 1);
            LabelProduct = Resources.Config.ProductName;
            LabelSearch = String.Empty;
            LabelCopyright = Resources.Config.CopyRight + " " + I18n._("LandaTia.Controls.AboutUserControl.labelCopyright");
            TextHyperlink = Resources.Config.ClientWebsite;
    }
        private void OnHyperlinkWebSite()
        {
            // When no website is configured, the click does nothing and no process is started.
            if (!string.IsNullOrEmpty(Resources.Config.ClientWebsite))
                Process.Start(Resources.Config.ClientWebsite);
        }
    }

    /// <summary>
    /// Class AboutWindowViewModel
    /// </summary>
    public class AboutWindowViewModel
    {
        /// <summary>
        /// Récupère le title de l'application
        /// </summary>
        public string Title
        {
            // Read on every get. The class has no change notification, so bindings see only the
            // value read when the binding is evaluated.
            get { return Common.Resources.Config.AppTitle; }
        }
        public AboutWindowViewModel()
        {
        }
    }
}
