/*
 * Starts the WPF application: loads the shared resources, configures log4net, writes the version
 * to the log, sets up translations and then opens the main window behind a splash screen.
 * OnStartup runs these steps in a fixed order, because the logging path and the user configuration
 * must exist before I18n and the UI read them. Unhandled exceptions from the app domain and the
 * dispatcher are logged along with each of their inner exceptions.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using LandaTia.Windows;
using System.Windows.Controls;

namespace LandaTia
{
	public partial class App : Application
	{
        #region OVERRIDE

        protected override void OnStartup(StartupEventArgs e)
		{
			try
			{
				base.OnStartup(e);

				// The resources object and both handlers are in place before any init step runs,
				// so the later steps can already use them.
				this.Resources.Add("UIResources", new Common.Resources());
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomainUnhandledException);
				this.Dispatcher.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(this.ApplicationDispatcherUnhandledException);

				InitResources();
				InitConfig();
				InitUI();
			}
			catch(Exception ex)
			{
				// Only base startup, resource registration, handler setup or InitUI can land here,
				// since InitResources and InitConfig catch their own errors; the app then exits
				// with code -1.
				Common.LogFileManager.Error("An error occured when Startup", this.GetType(), ex);
				Application.Current.Shutdown(-1);
			}
		}
        #endregion

        #region PUBLIC

        /// <summary>
        /// Creates the main window if none exists, then brings it forward and restores it from a
        /// minimized state.
        /// </summary>
        public void Activate()
		{
			if (this.MainWindow == null)
				this.MainWindow = new MainWindow();

			this.MainWindow.Activate();
			this.MainWindow.Show();
			this.MainWindow.WindowState = WindowState.Normal;
		}
        #endregion

        #region PRIVATE

        /// <summary>
        /// Catchall exception handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">e</param>
        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				// A thrown object that is not an Exception makes this cast fail, and the catch
				// below logs that failure.
				var exception = (Exception)e.ExceptionObject;

				while(exception != null)
				{
					Common.LogFileManager.Error("UnhandledException", this.GetType(), exception);
					exception = exception.InnerException;
				}
			}
			catch (Exception ex)
			{
				Common.LogFileManager.Error("UnhandledException", this.GetType(), ex);
			}
		}

		private void InitResources()
		{
			try
			{
				Common.Resources.Load(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
				// The LogName property is set before log4net is configured, so the configuration
				// can use it for the log file path.
				log4net.GlobalContext.Properties["LogName"] = Common.Resources.Config.LogFullPath;
				log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(Assembly.GetEntryAssembly().Location + ".config"));
			}
			catch (Exception ex)
			{
				Common.LogFileManager.Error("", this.GetType(), ex);
			}
		}

		private void InitConfig()
		{
			try
			{
				var i18nFile = AppDomain.CurrentDomain.BaseDirectory + Common.Constants.I18NFile;
				// LOG
				var report = "Version " + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart + "." + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart + "." + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileBuildPart + "-" + FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FilePrivatePart;
				// The version reads major.minor.build-private, for example 1.2.3-4.
				Common.LogFileManager.Info(report, this.GetType(), null);
				Common.LogFileManager.Info("User's configuration file " + Common.Resources.Config.ConfigFile, this.GetType(), null);

				//I18n
				if (Common.SearchConfiguration.Config == null)
					new Common.SearchConfiguration().Load();
				// The configuration is loaded only when nothing has loaded it yet, so Language is
				// read from a filled-in configuration.
				Common.I18n.Init(Common.SearchConfiguration.Config.Language, Common.Constants.FrAcronym, i18nFile, Common.Resources.Config.ProductName);
			}
			catch (Exception ex)
			{
				Common.LogFileManager.Error("", this.GetType(), ex);
			}
		}

		private void InitUI()
		{
			if (this.MainWindow != null)
				this.MainWindow.Show();
			else
			{
				// The splash screen stays up while the MainWindow constructor runs and closes just
				// before the main window is shown.
				var spashScreen = new LandaTia.Windows.SplashScreen();
				spashScreen.Show();
				this.MainWindow = new MainWindow();
				spashScreen.Close();
				this.MainWindow.Show();
			}
		}

		private void ApplicationDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			Exception exception = e.Exception;
			// Logs the outermost exception first, then each inner one.
			while(exception != null)
			{
				Common.LogFileManager.Error("", this.GetType(), exception);
				exception = exception.InnerException;
			}
		}

        #endregion
	}
}
