using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common;
using static Common.Resources;
using Common.Utility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace LandaTia.ViewModel
{
	/// <summary>
	/// ViewModel for Settings window
	/// </summary>
	public class SettingsViewModel : ViewModelBase
	{
		#region Attributes

		private string _paramsTitle;
		private string _accountInfo;

		private bool _useProxy;
		private bool _enableAddress;
		private string _proxyUrl;
		private string _proxyPort;
		private string _proxyLogin;
		private string _proxyPassword;
		private int _selectedProxyType;
		private List<String> _proxyType;
		private bool _proxyAuthentification;
		private string _groupSettingsHeader;
		private string _useProxyCheckBox;
		private string _labelConfig;
		private string _labelUrl;
		private string _useAuthentificationCheckBox;
		private string _labelLogin;
		private string _labelPassword;
		private string _configurationToolTipText;

		#endregion

		#region Binded properties
		/// <summary>
		/// UseProxy checkbox
		/// </summary>
		public bool UseProxy
		{
			// Every proxy setter in this class writes straight through to
			// SearchConfiguration.Config, so Config must be loaded before any of them runs. Flags
			// are stored as 1 and 0.
			get { return _useProxy; }
			set
			{
				_useProxy = value;
				SearchConfiguration.Config.UseProxy = value ? 1 : 0;
				RaisePropertyChanged(() => UseProxy);
			}
		}

		/// <summary>
		/// For tooltips on ConfigPorxyCheckBox
		/// </summary>
		public string ConfigurationToolTipText
		{
			get { return _configurationToolTipText; }
			set
			{
				_configurationToolTipText = value;
				RaisePropertyChanged(() => ConfigurationToolTipText);
			}
		}

		/// <summary>
		/// EnableAddress of proxy
		/// </summary>
		public bool EnableAddress
		{
			get { return _enableAddress; }
			set
			{
				_enableAddress = value;
				RaisePropertyChanged(() => EnableAddress);
			}
		}

		/// <summary>
		/// Url of proxy
		/// </summary>
		public string ProxyUrl
		{
			get { return _proxyUrl; }
			set
			{
				_proxyUrl = value;
				SearchConfiguration.Config.ProxyAddress = value;
				RaisePropertyChanged(() => ProxyUrl);
			}
		}

		/// <summary>
		/// Port of Proxy
		/// </summary>
		public string ProxyPort
		{
			get { return _proxyPort; }
			set
			{
				_proxyPort = value;
				SearchConfiguration.Config.ProxyPort = value;
				RaisePropertyChanged(() => ProxyPort);
			}
		}

		/// <summary>
		/// Login for proxy
		/// </summary>
		public string ProxyLogin
		{
			get { return _proxyLogin; }
			set
			{
				_proxyLogin = value;
				SearchConfiguration.Config.ProxyUsername = value;
				RaisePropertyChanged(() => ProxyLogin);
			}
		}

		/// <summary>
		/// Password of proxy
		/// </summary>
		public string ProxyPassword
		{
			get { return _proxyPassword; }
			set
			{
				_proxyPassword = value;
                // The field keeps the plain text, while the configuration holds the encrypted
                // bytes as Base64. A null encryption result is stored as an empty string.
                var encryption = Utilities.Encryption(value, Constants.Key);
                SearchConfiguration.Config.ProxyPassword = encryption == null ? string.Empty : Convert.ToBase64String(encryption);
				RaisePropertyChanged(() => ProxyPassword);
			}
		}

		/// <summary>
		/// Selected type of proxy (system, manual...)
		/// </summary>
		public int SelectedProxyType
		{
			get { return _selectedProxyType; }
			set
			{
				_selectedProxyType = value;
				SearchConfiguration.Config.DemandTypeProxy = value;
				// The address fields are enabled only for a manual proxy. Any other type disables
				// them.
				EnableAddress = value == Constants.ManualProxy;
				RaisePropertyChanged(() => SelectedProxyType);
			}
		}

		/// <summary>
		/// Contains all type available for the tunnel
		/// </summary>
		public List<string> ProxyType
		{
			get { return _proxyType; }
			set
			{
				_proxyType = value;
				RaisePropertyChanged(() => ProxyType);
			}
		}

		/// <summary>
		/// ProxyAuthentification
		/// </summary>
		public bool ProxyAuthentification
		{
			get { return _proxyAuthentification; }
			set
			{
				_proxyAuthentification = value;
				SearchConfiguration.Config.ProxyAuthentification = value ? 1 : 0;
				RaisePropertyChanged(() => ProxyAuthentification);
			}
		}

		/// <summary>
		/// Header of the group settings
		/// </summary>
		public string GroupSettingsHeader
		{
			get { return _groupSettingsHeader; }
			set
			{
				_groupSettingsHeader = value;
				RaisePropertyChanged(() => GroupSettingsHeader);
			}
		}

		/// <summary>
		/// Use proxy checkbox
		/// </summary>
		public string UseProxyCheckBox
		{
			get { return _useProxyCheckBox; }
			set
			{
				_useProxyCheckBox = value;
				RaisePropertyChanged(() => UseProxyCheckBox);
			}
		}

		/// <summary>
		/// LabelConfig
		/// </summary>
		public string LabelConfig
		{
			get { return _labelConfig; }
			set
			{
				_labelConfig = value;
				RaisePropertyChanged(() => LabelConfig);
			}
		}

		/// <summary>
		/// Lable url
		/// </summary>
		public string LabelUrl
		{
			get { return _labelUrl; }
			set
			{
				_labelUrl = value;
				RaisePropertyChanged(() => LabelUrl);
			}
		}

		/// <summary>
		/// Use auth checkbox
		/// </summary>
		public string UseAuthentificationCheckBox
		{
			get { return _useAuthentificationCheckBox; }
			set
			{
				_useAuthentificationCheckBox = value;
				RaisePropertyChanged(() => UseAuthentificationCheckBox);
			}
		}

		/// <summary>
		/// label Login
		/// </summary>
		public string LabelLogin
		{
			get { return _labelLogin; }
			set
			{
				_labelLogin = value;
				RaisePropertyChanged(() => LabelLogin);
			}
		}

		/// <summary>
		/// label password
		/// </summary>
		public string LabelPassword
		{
			get { return _labelPassword; }
			set
			{
				_labelPassword = value;
				RaisePropertyChanged(() => LabelPassword);
			}
		}

		/// <summary>
		/// Title of the proxy section
		/// </summary>
		public string ParamsTitle
		{
			get { return _paramsTitle; }
			set
			{
				_paramsTitle = value;
				RaisePropertyChanged(() => ParamsTitle);
			}
		}

		/// <summary>
		/// TextBlockAccountInfo
		/// </summary>
		public string AccountInfo
		{
			get { return _accountInfo; }
			set
			{
				_accountInfo = value;
				RaisePropertyChanged(() => AccountInfo);
			}
		}

		/// <summary>
		/// UserControl_Loaded, to load password from current config (when we clic on "Load current configuration" for instance)
		/// </summary>
		public ICommand LoadedCommand { get; set; }
		/// <summary>
		/// Command executed when the proxy checkbox is unchecked
		/// </summary>
		public ICommand UncheckedUseProxyCommand { get; set; }
		/// <summary>
		/// Removes proxy auth stuff if checkbox is unchecked
		/// </summary>
		public ICommand UncheckedUseAuthentificationCommand { get; set; }
		/// <summary>
		/// Command executed when a proxy type is selected
		/// </summary>
		public ICommand TextBoxSelectionChangedCommand { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Settings' ViewModel Constructor
		/// </summary>
		public SettingsViewModel()
		{
			// Translation sets only labels and the ProxyType list, and none of those write to the
			// configuration. It can therefore run before LoadData has made sure Config exists.
			Translation();
			LoadData();
			LoadedCommand = new RelayCommand(SettingsLoaded);
			UncheckedUseProxyCommand = new RelayCommand(CheckBoxConfigProxyUnchecked);
			UncheckedUseAuthentificationCommand = new RelayCommand(CheckBoxAuthentificationProxyUnchecked);
			TextBoxSelectionChangedCommand = new RelayCommand(TextBoxConfigSelectionChanged);
			Messenger.Default.Register<NotificationMessage>(this, OnNotificationMessage);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Actions on notification message
		/// </summary>
		/// <param name="message">Message</param>
		private void OnNotificationMessage(NotificationMessage message)
		{
		}

		/// <summary>
		/// Loads data from configuration files
		/// </summary>
		private void LoadData()
		{
			try
			{
				// Loads the configuration when none is present. The second test skips population
				// if Config is still null afterwards.
				if (SearchConfiguration.Config == null)
					new SearchConfiguration().Load();
				if (SearchConfiguration.Config != null)
				{
					// Each assignment goes through its setter, so the configuration gets its own
					// values written back.
					UseProxy = SearchConfiguration.Config.UseProxy != 0;
					ProxyAuthentification = SearchConfiguration.Config.ProxyAuthentification != 0;
					ProxyLogin = SearchConfiguration.Config.ProxyUsername;
					// A Base64 value is decrypted, and anything else is taken as plain text.
					// Because the setter re-encrypts, a plain-text password ends up stored
					// encrypted in the configuration.
					ProxyPassword = Utilities.IsBase64String(SearchConfiguration.Config.ProxyPassword) ? Utilities.Decryption(SearchConfiguration.Config.ProxyPassword, Constants.Key) : SearchConfiguration.Config.ProxyPassword;
					ProxyPort = SearchConfiguration.Config.ProxyPort;
					ProxyUrl = SearchConfiguration.Config.ProxyAddress;
					// Assigning the type also updates EnableAddress for the loaded value.
					SelectedProxyType = SearchConfiguration.Config.DemandTypeProxy;
				}
			}
			catch (Exception exception)
			{
				LogFileManager.Error("UAn error occured when getting proxy configuration", GetType(), exception);
			}
		}

		/// <summary>
		/// Translates texts
		/// </summary>
		private void Translation()
		{
			ParamsTitle = I18n._("LandaTia.Controls.SettingsViewModel.textBlockAccountInfo");
			UseProxyCheckBox = I18n._("LandaTia.Controls.SettingsViewModel.checkBoxConfigProxy");
			LabelConfig = I18n._("LandaTia.Controls.SettingsViewModel.labelConfig");
			LabelUrl = I18n._("LandaTia.Controls.SettingsViewModel.labelUrl");
			UseAuthentificationCheckBox = I18n._("LandaTia.Controls.SettingsViewModel.checkBoxProxyAuth");
			LabelLogin = I18n._("LandaTia.Controls.SettingsViewModel.LoginLabel");
			LabelPassword = I18n._("LandaTia.Controls.SettingsViewModel.labelPassword");
			ConfigurationToolTipText = I18n._("LandaTia.Controls.SettingsViewModel.textBlockInfo");
			ProxyType = new List<string>
			{
				I18n._("LandaTia.Controls.SettingsViewModel.NoProxy"),
				I18n._("LandaTia.Controls.SettingsViewModel.AutomaticProxy"),
				I18n._("LandaTia.Controls.SettingsViewModel.ManualProxy")
			};
		}

		/// <summary>
		/// Sets informations when the user changes de selection of proxy connection
		/// </summary>
		private void TextBoxConfigSelectionChanged()
		{
			// Reads the type written by the SelectedProxyType setter rather than the bound field.
			// Clearing through the setters empties both the text boxes and the configuration.
			if (SearchConfiguration.Config.DemandTypeProxy == Constants.AutomaticProxy)
			{
				//If automatic proxy is selected then all proxy informations are removed from the configuration and all textboxes are cleared
				ProxyAuthentification = false;
				ProxyLogin = String.Empty;
				ProxyPassword = String.Empty;
				ProxyPort = String.Empty;
				ProxyUrl = String.Empty;
				ProxyPassword = String.Empty;
			}
		}

		/// <summary>
		/// Sets the indormation the user unchecks the checkBox
		/// </summary>
		private void CheckBoxConfigProxyUnchecked()
		{
			try
			{
				// Unchecking the proxy box clears every proxy value and resets the type to no
				// proxy. Through the SelectedProxyType setter, this also disables the address
				// fields.
				ProxyAuthentification = false;
				ProxyLogin = String.Empty;
				ProxyPassword = String.Empty;
				ProxyPort = String.Empty;
				ProxyUrl = String.Empty;
				ProxyPassword = String.Empty;
				SelectedProxyType = Constants.NoProxy;
			}
			catch (Exception exception)
			{
				LogFileManager.Error("An error occured when getting proxy configuration", GetType(), exception);
			}
		}

		/// <summary>
		/// Removes proxy auth stuff if checkbox is unchecked
		/// </summary>
		private void CheckBoxAuthentificationProxyUnchecked()
		{
			try
			{
				// Only the credentials are cleared. ProxyAuthentification and the address values
				// are left as they are.
				ProxyLogin = String.Empty;
				ProxyPassword = String.Empty;
				ProxyPassword = String.Empty;
			}
			catch (Exception exception)
			{
				LogFileManager.Error("An error occured when getting proxy configuration", GetType(), exception);
			}
		}

		/// <summary>
		/// Executed when the UserControl is loaded
		/// Sets informations of configuration when user clics on "Load current configuration" for instance
		/// </summary>
		private void SettingsLoaded()
		{
			// Reload runs before LoadData so the fields show the reloaded configuration instead of
			// values the setters changed since.
			SearchConfiguration.Reload();
			LoadData();
		}
		#endregion

	}
}
