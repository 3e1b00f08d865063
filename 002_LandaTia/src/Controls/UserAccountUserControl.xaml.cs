/*
 * Builds the DMS account panel: a new UserAccountViewModel becomes its data context, the labels
 * get translated texts, and the PasswordChanged handler passes the password to the view model.
 */
using Common;
using LandaTia.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LandaTia.Controls
{
    /// <summary>
    /// Interaction logic for UserAccountUserControl.xaml
    /// </summary>
    public partial class UserAccountUserControl : UserControl
    {
        public UserAccountUserControl()
        {
            InitializeComponent();
            // Creating the view model loads the configuration if needed and replaces the static
            // UserAccountViewModel.DmsParameters with a fresh copy of the saved account.
            DataContext = new UserAccountViewModel();
            labelAddress.Content = I18n._("LandaTia.Controls.UserAccountUserControl.labelAddress");
            checkBoxSecureConnection.Content = I18n._("LandaTia.Controls.UserAccountUserControl.checkBoxSecureConnection");
            labelPort.Content = I18n._("LandaTia.Controls.UserAccountUserControl.labelPort");
            labelUserLogin.Content = I18n._("LandaTia.Controls.UserAccountUserControl.labelUserLogin");
            labelPassword.Content = I18n._("LandaTia.Controls.UserAccountUserControl.labelPassword");
        }

        /// <summary>
        /// A PasswordBox can't be bound: its password is passed on to the view model
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((UserAccountViewModel)DataContext).DmsPassword = passwordBox.Password;
        }
    }
}
