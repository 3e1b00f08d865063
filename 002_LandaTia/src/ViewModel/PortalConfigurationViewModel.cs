/*
 * Checks a user's document-server account settings against the server and saves them into the
 * shared SearchConfiguration.Config. The save command first copies the account fields into the
 * config and builds a connection from the account and proxy view models. It then dims and disables
 * the window, shows the loader and hands the connection to a BackgroundWorker, which fetches an
 * API key and the server version off the UI thread. The completion handler checks the minimal
 * version, then either stores the encrypted API key or clears the credentials, writes the config
 * file and restores the window. The language picker reads and writes the same config object,
 * mapping display names to language acronyms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Common;
using static Common.Resources;
using Common.Utility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using LandaTia.Controls;
using LandaTia.CustomControls.CustomMessageBox;
using Utilities = Common.Utility.Utilities;

namespace LandaTia.ViewModel
{
	/// <summary>
	/// ViewModel for PortalConfiguration window
	/// </summary>
	public class PortalConfigurationViewModel : ViewModelBase
	{
		#region Attributes

		private UserAccountViewModel _UserAccountViewModel;
		private SettingsViewModel _settingsViewModel;
		private MainWindow _callerWindow;
		private string _SaveButton;
		private BackgroundWorker _authenticationBW;
		private Visibility _loaderVisibility;
		/// <summary>
		/// Passed by ref to DmsHelper.Version during the background check, so that call can write
		/// into it.
		/// </summary>
		private string _authenticationError = string.Empty;
		private double _windowOpacity;
		private bool _windowEnable;

		private List<string> _languages;
		private string _selectedLanguage;

		#endregion

		#region Binded properties

		public ICommand SaveCommand { get; set; }
		public List<string> Languages
		{
			get { return _languages; }
			set
			{
				_languages = value;
				RaisePropertyChanged(() => Languages);
			}
		}
		public string SelectedLanguage
		{
			get
			{
				// Derived from the config on every read instead of from _selectedLanguage; any
				// acronym not listed here shows as "English".
				if (SearchConfiguration.Config.Language == Constants.EnAcronym)
					return "English";
				else if (SearchConfiguration.Config.Language == Constants.FrAcronym)
					return "Français";
				else if (SearchConfiguration.Config.Language == Constants.DeAcronym)
					return "Deutsch";
				else if (SearchConfiguration.Config.Language == Constants.ItAcronym)
					return "Italiano";
				else if (SearchConfiguration.Config.Language == Constants.EsAcronym)
					return "Español";
				else if (SearchConfiguration.Config.Language == Constants.PtAcronym)
					return "Português";
				else if (SearchConfiguration.Config.Language == Constants.ChsAcronym)
					return "中文（简体)";
				else if (SearchConfiguration.Config.Language == Constants.ChtAcronym)
					return "繁體中文";
				else if (SearchConfiguration.Config.Language == Constants.NlAcronym)
					return "Nederlands";
				else
					return "English";
			}
			set
			{
				// Only the display names checked here change the config. Any other string, such as
				// an acronym, matches no branch, so Config.Language keeps its value.
				if (value == "English")
					SearchConfiguration.Config.Language = Constants.EnAcronym;
				if (value == "Français")
					SearchConfiguration.Config.Language = Constants.FrAcronym;
				if (value == "Deutsch")
					SearchConfiguration.Config.Language = Constants.DeAcronym;
				if (value == "Italiano")
					SearchConfiguration.Config.Language = Constants.ItAcronym;
				if (value == "Español")
					SearchConfiguration.Config.Language = Constants.EsAcronym;
				if (value == "Português")
					SearchConfiguration.Config.Language = Constants.PtAcronym;
				if (value == "中文（简体)")
					SearchConfiguration.Config.Language = Constants.ChsAcronym;
				if (value == "繁體中文")
					SearchConfiguration.Config.Language = Constants.ChtAcronym;
				if (value == "Nederlands")
					SearchConfiguration.Config.Language = Constants.NlAcronym;

				// Stored and announced even when no branch matched, but the getter never returns
				// this field.
				_selectedLanguage = value;
				RaisePropertyChanged(() => SelectedLanguage);
			}
		}

		/// <summary>
		/// References the last window to call this ViewModel
		/// </summary>
		public MainWindow CallerWindow
		{
			get { return _callerWindow; }
			set
			{
				_callerWindow = value;
				RaisePropertyChanged(() => CallerWindow);
			}
		}

		/// <summary>
		/// Gets all infos from the UserAccountUserControl
		/// </summary>
		public UserAccountViewModel UserAccountViewModel
		{
			get { return _UserAccountViewModel; }
			set
			{
				_UserAccountViewModel = value;
				RaisePropertyChanged(() => UserAccountViewModel);
			}
		}

		/// <summary>
		/// Gets all infos from the SettingsUserControl
		/// </summary>
		public SettingsViewModel SettingsViewModel
		{
			get { return _settingsViewModel; }
			set
			{
				_settingsViewModel = value;
				RaisePropertyChanged(() => SettingsViewModel);
			}
		}

		/// <summary>
		/// Gets the visibility of the loader
		/// </summary>
		public Visibility LoaderVisibility
		{
			get { return _loaderVisibility; }
			set
			{
				_loaderVisibility = value;
				RaisePropertyChanged(() => LoaderVisibility);
			}
		}

		/// <summary>
		/// Gets and sets the save button
		/// </summary>
		public string SaveButton
		{
			get { return _SaveButton; }
			set
			{
				_SaveButton = value;
				RaisePropertyChanged(() => SaveButton);
			}
		}

		/// <summary>
		/// Gets and sets the window opacity
		/// </summary>
		public double WindowOpacity
		{
			get { return _windowOpacity; }
			set
			{
				_windowOpacity = value;
				RaisePropertyChanged(() => WindowOpacity);
			}
		}

		/// <summary>
		/// Gets and sets the window enable
		/// </summary>
		public bool WindowEnable
		{
			get { return _windowEnable; }
			set
			{
				_windowEnable = value;
				RaisePropertyChanged(() => WindowEnable);
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// PortalConfiguration View Model constructor
		/// </summary>
		/// <param name="userAccountUserControl">UserAccount instance</param>
		/// <param name="settingsUserControl">Settings instance</param>
		/// <param name="window">Window which creates this control</param>
		public PortalConfigurationViewModel(UserAccountUserControl userAccountUserControl, SettingsUserControl settingsUserControl, MainWindow window)
		{
			// Display names offered in the picker; each must match one of the strings the setter
			// compares against exactly.
			Languages = new List<string> { "Français", "English", "Español", "Português", "繁體中文" };
			// Reloaded before the language is read so the picker starts from the saved config
			// rather than from unsaved in-memory edits.
			SearchConfiguration.Reload();
			// Passes the stored acronym, which the setter matches against display names; the
			// getter still maps the acronym back to its display name for the view.
			SelectedLanguage = SearchConfiguration.Config.Language;

			// Resting state: loader hidden and window fully visible and usable. SaveConfig changes
			// these, and both completion paths set them back.
			LoaderVisibility = Visibility.Collapsed;
			WindowOpacity = 1;
			WindowEnable = true;

			UserAccountViewModel = userAccountUserControl.DataContext as UserAccountViewModel;
			SettingsViewModel = settingsUserControl.DataContext as SettingsViewModel;
			CallerWindow = window;

			// Runs after the view models are assigned, and sets SaveButton to the translated
			// caption.
			Translate();

			SaveCommand = new RelayCommand(SaveConfig);
			Messenger.Default.Register<NotificationMessage>(this, OnNotificationMessage);

			// One worker serves every save. RunWorkerAsync throws if a save is still running, and
			// the catch in SaveConfig handles that.
			_authenticationBW = new BackgroundWorker();
			_authenticationBW.DoWork += AuthenticationBW_DoWork;
			_authenticationBW.RunWorkerCompleted += AuthenticationBW_RunWorkerCompleted;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Translate the whole view
		/// </summary>
		private void Translate()
		{
			SaveButton = I18n._("LandaTia.PortalConfigurationViewModel.SaveButton");
		}

		/// <summary>
		/// Actions on notification message
		/// </summary>
		/// <param name="message">Notification Message</param>
		private void OnNotificationMessage(NotificationMessage message)
		{
		}

		/// <summary>
		/// Changes the config using parameters on PortalConfiguration window
		/// </summary>
		private static void SetDmsConfig()
		{
			// Boolean.Parse accepts only "True" or "False" (any case, surrounding spaces allowed).
			// Any other value throws, and the exception reaches the catch in SaveConfig.
			var isSsl = Boolean.Parse(UserAccountViewModel.DmsParameters.Secured);
			SearchConfiguration.Config.DmsAddress = UserAccountViewModel.DmsParameters.Url;
			SearchConfiguration.Config.SecureConnection = UserAccountViewModel.DmsParameters.Secured;
			// Only the port for the chosen scheme is written. For example, Secured "true" updates
			// HttpsDmsPort and leaves HttpDmsPort at its old value.
			if (!isSsl)
				SearchConfiguration.Config.HttpDmsPort = UserAccountViewModel.DmsParameters.PortHttp;
			if (isSsl)
				SearchConfiguration.Config.HttpsDmsPort = UserAccountViewModel.DmsParameters.PortHttps;
			SearchConfiguration.Config.DmsUsername = UserAccountViewModel.DmsParameters.Username;
			// The old key is dropped here. A new one is stored only when the background check
			// succeeds.
			SearchConfiguration.Config.DmsApiKey = string.Empty;
		}

		/// <summary>
		/// Checks the connection parameters
		/// Test the connection
		/// Calls the SetSearchConfiguration() method if everything is OK
		/// </summary>
		private void SaveConfig()
		{
			try
			{
				// First sets the config by getting values from the filled fields
				SetDmsConfig();
				// Built on the UI thread before the worker starts, because it reads bound
				// view-model properties that the worker thread does not touch.
				var connection = DmsHelper.GetConnection(UserAccountViewModel.DmsPassword, SettingsViewModel.ProxyPassword, UserAccountViewModel.UserLogin, UserAccountViewModel.DmsUrl, UserAccountViewModel.DmsPort, UserAccountViewModel.SecureConnection, SettingsViewModel.ProxyUrl, SettingsViewModel.ProxyPort, SettingsViewModel.ProxyLogin, SettingsViewModel.SelectedProxyType);
				// Dims and locks the window while the check runs. The completion handler restores
				// 1, Collapsed and true on every path.
				WindowOpacity = 0.7;
				LoaderVisibility = Visibility.Visible;
				WindowEnable = false;
				// The connection travels as e.Argument to AuthenticationBW_DoWork.
				_authenticationBW.RunWorkerAsync(connection);
			}
			catch (Exception exception)
			{
				// Restores the resting UI state in case it was changed before the exception, such
				// as when RunWorkerAsync throws because the worker is busy.
				WindowOpacity = 1;
				LoaderVisibility = Visibility.Collapsed;
				WindowEnable = true;
				LogFileManager.Error("An error occured when saving configuration", GetType(), exception);
			}
		}

		/// <summary>
		/// Checks the user account
		/// </summary>
		private void AuthenticationBW_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a worker thread. It returns null when no API key is obtained, and otherwise
			// the DmsHelper.Version result, which the completion handler casts to DmsFolder.
			var connection = e.Argument as ConnectionParam;
			connection.ApiKey = DmsHelper.GetApiKey(connection, SearchConfiguration.Config.TimeOut);
			// A null key ends the check with a null result, which the completion handler treats as
			// a failed login.
			if (connection.ApiKey == null)
			{
				e.Result = null;
				return;
			}
			e.Result = DmsHelper.Version(connection, ref _authenticationError);
		}

		/// <summary>
		/// Does stuff when user account is checked (or not)
		/// </summary>
		private void AuthenticationBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the thread that called RunWorkerAsync. If DoWork threw, reading e.Result
			// rethrows, so that case also lands in the catch below.
			try
			{
				// Gets the DmsParameters result from the checking process
				var parametersResult = e.Result as DmsFolder;

				// A result whose Version is blank or whitespace skips the version check and is
				// saved like a compatible one.
				if (parametersResult != null && !string.IsNullOrWhiteSpace(parametersResult.Version))
				{
					// Checks the minimal version of dms
					var result = Utilities.CompareVersions(parametersResult.Version, SearchConfiguration.Config.MinimalDmsVersion);
					// If the server version is below MinimalDmsVersion, a warning is shown and
					// nothing is written to the config file, though SetDmsConfig has already
					// changed the in-memory config.
					if (result == VersionComparator.GgVersionIsInferior)
					{
						CustomMessageBox.Show(string.Format(I18n._("LandaTia.PortalConfigurationViewModel.VersionNotCompatible"), SearchConfiguration.Config.MinimalDmsVersion), I18n._("LandaTia.PortalConfigurationViewModel.Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
						WindowOpacity = 1;
						LoaderVisibility = Visibility.Collapsed;
						WindowEnable = true;
						return;
					}
				}

				// Any non-null result counts as a successful login, even one without a version.
				if (parametersResult != null)
				{
					SearchConfiguration.Config.DmsUsername = parametersResult.UserName;
					// The password is cleared from the saved config; after a successful check only
					// the username and encrypted API key are kept.
					SearchConfiguration.Config.DmsPassword = string.Empty;
					// The key is encrypted with Constants.Key and stored as Base64, the same
					// scheme SettingsViewModel uses for the proxy password.
					var encryption = Utilities.Encryption(parametersResult.ApiKey, Constants.Key);
					SearchConfiguration.Config.DmsApiKey = Convert.ToBase64String(encryption);
					SearchConfiguration.Config.Save(Config.ConfigFile);
					CustomMessageBox.Show(CallerWindow, I18n._("LandaTia.PortalConfigurationViewModel.SavedSuccess"), I18n._("LandaTia.PortalConfigurationViewModel.SaveBoxName"), MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
				{
					// On failure the config file is still written, with the API key and password
					// cleared, so the account fields copied by SetDmsConfig are saved without
					// credentials.
					SearchConfiguration.Config.DmsApiKey = string.Empty;
					SearchConfiguration.Config.DmsPassword = string.Empty;
					SearchConfiguration.Config.Save(Config.ConfigFile);
					CustomMessageBox.Show(CallerWindow, I18n._("LandaTia.PortalConfigurationViewModel.SaveFail"), I18n._("LandaTia.PortalConfigurationViewModel.SaveBoxName"), MessageBoxButton.OK, MessageBoxImage.Error);
				}

				// Restores the window after either outcome; the early return above does the same
				// for a version that is too low.
				WindowOpacity = 1;
				LoaderVisibility = Visibility.Collapsed;
				WindowEnable = true;
			}
			catch (Exception exception)
			{
				// Also reached when the background work threw, which unlocks the window without
				// showing any message box.
				WindowOpacity = 1;
				LoaderVisibility = Visibility.Collapsed;
				WindowEnable = true;
				LogFileManager.Error("An error occured when ending save config", GetType(), exception);
			}
		}
		#endregion
	}
}
