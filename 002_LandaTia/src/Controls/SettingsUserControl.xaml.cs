/*
 * Ties the settings panel to a SettingsViewModel: XAML events run its commands, and the proxy
 * password is copied by hand both ways between the PasswordBox and the view model.
 */
using LandaTia.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LandaTia.Controls
{
    /// <summary>
    /// Interaction logic for SettingsUserControl.xaml
    /// </summary>
    public partial class SettingsUserControl : UserControl
    {
        /// <summary>
        /// Kept in a field so the handlers can reach the view model without casting DataContext.
        /// </summary>
        private readonly SettingsViewModel _viewModel;

        public SettingsUserControl()
        {
            InitializeComponent();
            DataContext = _viewModel = new SettingsViewModel();
            // Subscribing lets ProxyPassword changes made by the view model be written back into
            // the PasswordBox.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        #region Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.LoadedCommand.Execute(null);
        }

        private void CheckBoxConfigProxy_Unchecked(object sender, RoutedEventArgs e)
        {
            _viewModel.UncheckedUseProxyCommand.Execute(null);
        }

        private void CheckBoxProxyAuth_Unchecked(object sender, RoutedEventArgs e)
        {
            _viewModel.UncheckedUseAuthentificationCommand.Execute(null);
        }

        private void ComboBoxConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.TextBoxSelectionChangedCommand.Execute(null);
        }

        /// <summary>
        /// A PasswordBox can't be bound: its password is passed on to the view model, and back when the view model changes it
        /// </summary>
        private void PasswordBoxProxy_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Each side writes only when the other differs, so the two handlers do not keep
            // updating each other in a loop.
            if (_viewModel.ProxyPassword != passwordBoxProxy.Password)
                _viewModel.ProxyPassword = passwordBoxProxy.Password;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null ProxyPassword counts as an empty string, so null and an empty box compare
            // equal and no needless write happens.
            if (e.PropertyName == nameof(SettingsViewModel.ProxyPassword) && passwordBoxProxy.Password != (_viewModel.ProxyPassword ?? string.Empty))
                passwordBoxProxy.Password = _viewModel.ProxyPassword ?? string.Empty;
        }

        #endregion Events
    }
}
