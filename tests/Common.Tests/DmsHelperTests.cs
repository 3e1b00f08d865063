/*
 * Runs DmsHelper against a DmsServer started on a free loopback port, serving a temporary
 * documents folder to user "alice" with password "secret" and reporting version "6.4.0", folder id
 * 7 and path "/Users/alice". Each test gets new documents, a new server and fresh Resources and
 * SearchConfiguration objects, so its configuration file lands in a new product folder that
 * Dispose deletes. Tests either pass a ConnectionParam built by Connect, or first save an account
 * with SaveAccount so that Search and GetAuthentificationToken, which take no connection, read it
 * from the saved configuration.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Common;
using Common.Utility;
using OpenBeeApi.Common;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    ///     DmsHelper's calls, made the way the program makes them, against the stand-in DMS started in-process
    /// </summary>
    public class DmsHelperTests : IDisposable
    {
        private const int TimeOut = 10000;
        private readonly string _documents = Path.Combine(Path.GetTempPath(), "LandaTia.Documents." + Guid.NewGuid().ToString("N"));
        private readonly string _port = FreePort().ToString();
        private readonly DmsServer.DmsServer _server;

        public DmsHelperTests()
        {
            Directory.CreateDirectory(Path.Combine(_documents, "Archives"));
            // The names mix upper and lower case so that the query "march INVOICE" matches one
            // file in each folder, while "invoice April.pdf" holds only one of the two keywords.
            foreach (var file in new[] { "Invoice March.pdf", "contract.docx", Path.Combine("Archives", "old INVOICE march.txt"), Path.Combine("Archives", "invoice April.pdf") })
                File.WriteAllText(Path.Combine(_documents, file), "content");
            _server = new DmsServer.DmsServer(int.Parse(_port), "alice", "secret", _documents, "6.4.0", "7", "/Users/alice");
            _server.Start();
            // A new ShortDefaultProductFolder gives each test its own ConfigFile path, which
            // Dispose deletes.
            Resources.Config = new Resources { ClientName = "LandaTia.Tests", ShortDefaultProductFolder = Guid.NewGuid().ToString("N") };
            SearchConfiguration.Config = new SearchConfiguration();
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(_documents, true);
            File.Delete(Resources.Config.ConfigFile);
        }

        /// <summary>
        /// Binding to port 0 lets the system choose a free port, which is read and then released
        /// for the server; UnreachableServerGivesTheWebErrorKey also uses it as a port where
        /// nothing listens.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private ConnectionParam Connect(string password, string port)
        {
            // Only password, user name, loopback address and port are filled in; the other
            // arguments are empty strings, false or NoProxy.
            return DmsHelper.GetConnection(password, string.Empty, "alice", "127.0.0.1", port, false, string.Empty, string.Empty, string.Empty, Constants.NoProxy);
        }

        /// <summary>
        ///     Saves the configuration as PortalConfigurationViewModel does once the account is checked
        /// </summary>
        private void SaveAccount()
        {
            // The key is stored encrypted and Base64 encoded, with the password left empty, so the
            // saved account carries only the key.
            var apiKey = DmsHelper.GetApiKey(Connect("secret", _port), TimeOut);
            SearchConfiguration.Config.DmsAddress = "127.0.0.1";
            SearchConfiguration.Config.SecureConnection = "False";
            SearchConfiguration.Config.HttpDmsPort = _port;
            SearchConfiguration.Config.DmsUsername = "alice";
            SearchConfiguration.Config.DmsPassword = string.Empty;
            SearchConfiguration.Config.DmsApiKey = Convert.ToBase64String(Utilities.Encryption(apiKey, Constants.Key));
            Assert.True(SearchConfiguration.Config.Save(Resources.Config.ConfigFile));
        }

        [Fact]
        public void GetApiKeyCreatesTheSearchKeyThatVersionUses()
        {
            var connection = Connect("secret", _port);
            connection.ApiKey = DmsHelper.GetApiKey(connection, TimeOut);
            Assert.False(string.IsNullOrEmpty(connection.ApiKey));
            // A second call returns the same key instead of a new one.
            Assert.Equal(connection.ApiKey, DmsHelper.GetApiKey(connection, TimeOut));

            var error = string.Empty;
            // Version fills its result from the server's settings: id 7, the user's path, "6.4.0"
            // and "alice", plus the key it was given.
            var folder = DmsHelper.Version(connection, ref error);

            Assert.Equal(string.Empty, error);
            Assert.Equal(7, folder.Id);
            Assert.Equal("/Users/alice", folder.Path);
            Assert.Equal("6.4.0", folder.Version);
            Assert.Equal("alice", folder.UserName);
            Assert.Equal(connection.ApiKey, folder.ApiKey);
        }

        [Fact]
        public void WrongPasswordGivesNoKeyAndTheIncorrectPasswordError()
        {
            var connection = Connect("wrong", _port);
            // A wrong password gives a null key and a null Version result, and the error is set to
            // the incorrect password translation key.
            Assert.Null(DmsHelper.GetApiKey(connection, TimeOut));

            var error = string.Empty;
            Assert.Null(DmsHelper.Version(connection, ref error));
            Assert.Equal("LandaTia.Authenticate.IncorrectPassword", error);
        }

        [Fact]
        public void SearchReturnsTheDocumentsWhoseNameHoldsEveryKeyword()
        {
            SaveAccount();
            // With the static configuration cleared, Search has to load the account from the file
            // SaveAccount wrote.
            SearchConfiguration.Config = null;

            var error = string.Empty;
            var result = DmsHelper.Search("march INVOICE", ref error);

            // The results are sorted before comparing because the server's order is not checked;
            // names come without their extension, and path is relative to the documents root.
            Assert.Equal(new[] { "Invoice March", "old INVOICE march" }, result.documents.Select(d => d.name).OrderBy(n => n));
            var archived = result.documents.Single(d => d.extension == "txt");
            Assert.Equal("/Archives", archived.path);

            // A blank query makes Search throw the DMS error and also set the matching translation
            // key in error.
            var exception = Assert.Throws<ObException>(() => DmsHelper.Search(" ", ref error));
            Assert.Equal("INVALID_REQUEST_PARAMETER", exception.code);
            Assert.Equal("LandaTia.Search.InvalidRequestParameter", error);
        }

        [Fact]
        public void UnreachableServerGivesTheWebErrorKey()
        {
            var error = string.Empty;
            // A fresh free port has no listener, so the error key is Constants.WebException, a dot
            // and ConnectFailure.
            Assert.Null(DmsHelper.Version(Connect("secret", FreePort().ToString()), ref error));
            Assert.Equal(Constants.WebException + "." + WebExceptionStatus.ConnectFailure, error);
        }

        [Fact]
        public void GetAuthentificationTokenReturnsANewTokenOfTheDms()
        {
            SaveAccount();

            var token = DmsHelper.GetAuthentificationToken();

            Assert.False(string.IsNullOrEmpty(token));
            // Each call returns a different token.
            Assert.NotEqual(token, DmsHelper.GetAuthentificationToken());
        }
    }
}
