/*
 * Tests for the Common library's configuration file, resources file, encryption, version
 * comparison, translation lookup and view model locator, each run against files in a temporary
 * folder. The assembly attribute stops test classes from running at the same time, because they
 * all read and write static state such as SearchConfiguration.Config, Resources.Config and I18n.
 * The constructor creates the folder and Dispose deletes it.
 */
using System;
using System.IO;
using Common;
using Common.Utility;
using Common.ViewModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests
{
    public class CommonTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test its own folder, so files left by another test or run cannot
        /// change what Load finds.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "LandaTia.Tests." + Guid.NewGuid().ToString("N"));

        public CommonTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the configuration, resources and translation files
            // the tests wrote inside the folder.
            Directory.Delete(_folder, true);
            File.Delete(_folder + "\\" + Constants.ResourcesFileName);
        }

        [Fact]
        public void SearchConfigurationLoadCreatesTheMissingFileWithDefaultsAndKeepsSavedValues()
        {
            var path = Path.Combine(_folder, "Configuration", Constants.ConnectionFileName);

            // Load returns false for a missing file but still writes it with defaults into the
            // static Config, which the next asserts read.
            Assert.False(new SearchConfiguration().Load(path));
            Assert.True(File.Exists(path));
            Assert.Equal(Constants.FrAcronym, SearchConfiguration.Config.Language);
            Assert.Equal("True", SearchConfiguration.Config.SecureConnection);
            Assert.Equal(Constants.DefaultHttpsDmsPort, SearchConfiguration.Config.HttpsDmsPort);
            Assert.Equal(Constants.DefaultKeyCode, SearchConfiguration.Config.KeyCode);

            // Two values are changed, saved and read back by a new instance, showing that saved
            // values replace the defaults.
            SearchConfiguration.Config.DmsAddress = "dms.example";
            SearchConfiguration.Config.DemandTypeProxy = Constants.ManualProxy;
            Assert.True(SearchConfiguration.Config.Save(path));
            Assert.True(new SearchConfiguration().Load(path));
            Assert.Equal("dms.example", SearchConfiguration.Config.DmsAddress);
            Assert.Equal(Constants.ManualProxy, SearchConfiguration.Config.DemandTypeProxy);
        }

        [Fact]
        public void ResourcesLoadReadsTheFileThatConfigFileAndLogFullPathFollow()
        {
            File.WriteAllText(_folder + "\\" + Constants.ResourcesFileName,
                "<Resources><ClientName>Client</ClientName><ShortDefaultProductFolder>Product</ShortDefaultProductFolder>" +
                "<AppName>LandaTia</AppName><LogFileName>LandaTia.log</LogFileName><ProductName>Landa Tia</ProductName></Resources>");

            Assert.True(Resources.Load(_folder));
            Assert.Equal("LandaTia", Resources.Config.AppName);
            // ConfigFile is built from AppdataPath, ClientName, ShortDefaultProductFolder,
            // "Configuration" and the connection file name, so "Client" and "Product" give
            // AppdataPath\Client\Product\Configuration\ followed by that name.
            Assert.Equal(Constants.AppdataPath + "\\Client\\Product\\Configuration\\" + Constants.ConnectionFileName, Resources.Config.ConfigFile);
            Assert.Equal(Constants.AppdataPath + "\\Client\\Product\\Log\\LandaTia.log", Resources.Config.LogFullPath);
            Assert.False(Resources.Load(Path.Combine(_folder, "missing")));
        }

        [Fact]
        public void EncryptionThenDecryptionGivesTheTextBack()
        {
            // Encryption returns bytes, and the Base64 text of them is the form stored in the
            // configuration; the "ö" checks that non-ASCII text survives the round trip.
            var encrypted = Convert.ToBase64String(Utilities.Encryption("pass wörd", Constants.Key));

            Assert.True(Utilities.IsBase64String(encrypted));
            Assert.Equal("pass wörd", Utilities.Decryption(encrypted, Constants.Key));
            // Empty input gives null from Encryption but an empty string from Decryption.
            Assert.Null(Utilities.Encryption(string.Empty, Constants.Key));
            Assert.Equal(string.Empty, Utilities.Decryption(string.Empty, Constants.Key));
            Assert.False(Utilities.IsBase64String("not base64!"));
        }

        /// <summary>
        /// Parts are compared as numbers: 6.10.0 is above 6.3.0 because 10 &gt; 3, although "6.10"
        /// sorts before "6.3" as text; for "7.0" against "6.3.0" the first part already decides.
        /// </summary>
        [Theory]
        [InlineData("6.2.9", "6.3.0", VersionComparator.GgVersionIsInferior)]
        [InlineData("6.3.0", "6.3.0", VersionComparator.GgVersionIsEqual)]
        [InlineData("7.0", "6.3.0", VersionComparator.GgVersionIsSuperior)]
        [InlineData("6.10.0", "6.3.0", VersionComparator.GgVersionIsSuperior)]
        public void CompareVersionsComparesPartByPartAsNumbers(string version, string minimalVersion, VersionComparator expected)
        {
            Assert.Equal(expected, Utilities.CompareVersions(version, minimalVersion));
        }

        [Fact]
        public void I18nFallsBackToTheDefaultLanguageThenToTheKey()
        {
            var file = Path.Combine(_folder, Constants.I18NFile);
            File.WriteAllText(file,
                "<I18n><Language code=\"FR-FR\"><Text key=\"A\">Bonjour {ProductName}</Text><Text key=\"B\">Seul</Text></Language>" +
                "<Language code=\"EN-US\"><Text key=\"A\">Hello {ProductName}</Text></Language></I18n>");

            // English is the chosen language and French the default.
            I18n.Init(Constants.EnAcronym, Constants.FrAcronym, file, "Landa Tia");

            // "A" is found in EN-US with {ProductName} replaced, "B" exists only in FR-FR so the
            // default language gives it, and "C" is nowhere so the key itself comes back.
            Assert.Equal("Hello Landa Tia", I18n._("A"));
            Assert.Equal("Seul", I18n._("B"));
            Assert.Equal("C", I18n._("C"));
        }

        [Fact]
        public void ViewModelLocatorMainGivesTheMainViewModel()
        {
            var locator = new ViewModelLocator();

            Assert.IsType<MainViewModel>(locator.Main);
            // Assert.Same checks that Main returns the same instance on every read.
            Assert.Same(locator.Main, locator.Main);
        }
    }
}
