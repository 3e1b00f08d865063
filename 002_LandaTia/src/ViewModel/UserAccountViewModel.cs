using System;
using Common;
using GalaSoft.MvvmLight;
using LandaTia.ViewModel.Api;

namespace LandaTia.ViewModel
{
	/// <summary>
	/// ViewModel for UserAccountUserControl
	/// </summary>
	public class UserAccountViewModel : ViewModelBase
	{
		#region Attributes

		private string _dmsPassword;

		#endregion

		#region Binded properties

		/// <summary>
		/// Parameters of the DMS account, read when the configuration is saved
		/// </summary>
		public static DmsParameters DmsParameters { get; set; } = new DmsParameters();

		/// <summary>
		/// Address of the DMS
		/// </summary>
		public string DmsUrl
		{
			get { return DmsParameters.Url; }
			set
			{
				DmsParameters.Url = value;
				RaisePropertyChanged(() => DmsUrl);
			}
		}

		/// <summary>
		/// Secure connection (https) checkbox
		/// </summary>
		public bool SecureConnection
		{
			get { return string.Equals(DmsParameters.Secured, bool.TrueString, StringComparison.OrdinalIgnoreCase); }
			set
			{
				DmsParameters.Secured = value.ToString();
				RaisePropertyChanged(() => SecureConnection);
				RaisePropertyChanged(() => DmsPort);
			}
		}

		/// <summary>
		/// Port of the DMS for the connection in use
		/// </summary>
		public string DmsPort
		{
			get { return SecureConnection ? DmsParameters.PortHttps : DmsParameters.PortHttp; }
			set
			{
				if (SecureConnection)
					DmsParameters.PortHttps = value;
				else
					DmsParameters.PortHttp = value;
				RaisePropertyChanged(() => DmsPort);
			}
		}

		/// <summary>
		/// User name of the DMS account
		/// </summary>
		public string UserLogin
		{
			get { return DmsParameters.Username; }
			set
			{
				DmsParameters.Username = value;
				RaisePropertyChanged(() => UserLogin);
			}
		}

		/// <summary>
		/// Password of the DMS account, passed on from the PasswordBox
		/// </summary>
		public string DmsPassword
		{
			get { return _dmsPassword; }
			set
			{
				_dmsPassword = value;
				RaisePropertyChanged(() => DmsPassword);
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Loads the account from the current configuration
		/// </summary>
		public UserAccountViewModel()
		{
			if (SearchConfiguration.Config == null)
				new SearchConfiguration().Load();
			DmsParameters = new DmsParameters
			{
				Url = SearchConfiguration.Config.DmsAddress,
				Secured = SearchConfiguration.Config.SecureConnection,
				PortHttp = SearchConfiguration.Config.HttpDmsPort,
				PortHttps = SearchConfiguration.Config.HttpsDmsPort,
				Username = SearchConfiguration.Config.DmsUsername
			};
		}

		#endregion
	}
}
