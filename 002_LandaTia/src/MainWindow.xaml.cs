/*
 * Main window: it sets translated captions, and its buttons open the search result for the typed
 * keywords, the configuration dialog and the About dialog.
 */
using Common;
using LandaTia.ViewModel;
using LandaTia.Windows;
using System.Windows;

namespace LandaTia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Title = Common.Resources.Config.AppTitle;
            labelKeywords.Content = I18n._("LandaTia.MainWindow.labelKeywords");
            buttonSearch.Content = I18n._("LandaTia.MainWindow.buttonSearch");
            buttonConfiguration.Content = I18n._("LandaTia.MainWindow.buttonConfiguration");
            buttonAbout.Content = I18n._("LandaTia.MainWindow.buttonAbout");
        }

        #region Events

        /// <summary>
        /// Opens the documents found for the keywords
        /// </summary>
        private void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The search result opens modeless, so several can stay open beside the main window;
            // as their Owner, the main window keeps them above it and closes them with it.
            new SearchResult(textBoxKeywords.Text) { Owner = this }.Show();
        }

        /// <summary>
        /// Opens the configuration of the DMS account and of the proxy
        /// </summary>
        private void ButtonConfiguration_Click(object sender, RoutedEventArgs e)
        {
            var window = new PortalConfiguration { Owner = this };
            // The view model is built after the window because it needs the window's two named
            // user controls, which exist only once the window is constructed.
            window.DataContext = new PortalConfigurationViewModel(window.userAccountUserControl, window.settingsUserControl, this);
            window.ShowDialog();
        }

        private void ButtonAbout_Click(object sender, RoutedEventArgs e)
        {
            new About { Owner = this }.ShowDialog();
        }

        #endregion Events
    }
}
