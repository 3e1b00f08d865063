/*
 * Checks that SettingsViewModel takes its proxy fields from the static SearchConfiguration.Config,
 * and that its uncheck command puts the configuration back to no proxy.
 */
using System;
using System.Linq;
using Common;
using Common.Utility;
using LandaTia.ViewModel;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    ///     The proxy settings of the configuration window (SettingsViewModel), whose code runs without WPF
    /// </summary>
    public class SettingsViewModelTests
    {
        [Fact]
        public void ProxySettingsShowTheConfigurationAndUncheckingClearsThem()
        {
            SearchConfiguration.Config = new SearchConfiguration
            {
                UseProxy = 1,
                DemandTypeProxy = Constants.ManualProxy,
                ProxyAddress = "proxy.local",
                ProxyPort = "3128",
                ProxyAuthentification = 1,
                ProxyUsername = "bob",
                ProxyPassword = Convert.ToBase64String(Utilities.Encryption("pw", Constants.Key))
            };

            var settings = new SettingsViewModel();

            // ProxyType lists the three translated labels in this order, and the stored proxy
            // password comes back decrypted as "pw".
            Assert.Equal(new[] { "NoProxy", "AutomaticProxy", "ManualProxy" }.Select(n => I18n._("LandaTia.Controls.SettingsViewModel." + n)), settings.ProxyType);
            Assert.Equal(Constants.ManualProxy, settings.SelectedProxyType);
            Assert.True(settings.EnableAddress);
            Assert.Equal("proxy.local", settings.ProxyUrl);
            Assert.Equal("pw", settings.ProxyPassword);

            // Running the command clears the address, password and authentication flag in the
            // configuration itself, not just in the view model.
            settings.UncheckedUseProxyCommand.Execute(null);

            Assert.False(settings.EnableAddress);
            Assert.Equal(Constants.NoProxy, SearchConfiguration.Config.DemandTypeProxy);
            Assert.Equal(string.Empty, SearchConfiguration.Config.ProxyAddress);
            Assert.Equal(string.Empty, SearchConfiguration.Config.ProxyPassword);
            Assert.Equal(0, SearchConfiguration.Config.ProxyAuthentification);
        }
    }
}
