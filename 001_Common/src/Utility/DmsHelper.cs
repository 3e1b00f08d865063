/*
 * Turns stored settings into web-service calls. Connection data comes from
 * SearchConfiguration.Config, where secrets are decrypted only when they are Base64.
 * GetObWsRequest builds the base request and attaches a proxy according to DemandTypeProxy.
 * Version, Search, GetAuthentificationToken and GetApiKey each build their request on top of it.
 * GetConnection() reloads the configuration file on each call, so Search and
 * GetAuthentificationToken always use current settings. Version and GetApiKey return null on
 * failure; Version also places a message key in lastError. Search sets lastError and then
 * rethrows.
 */
using log4net;
using OpenBeeApi;
using OpenBeeApi.Common.Request;
using OpenBeeApi.WSRestV2Request;
using OpenBeeApi.WSRestV2Request.Search;
using OpenBeeApi.WSRestV2Response;
using OpenBeeApi.WSRestV2Response.Search;
using System;
using System.Linq;

namespace Common.Utility
{
    public class DmsHelper
    {
        /// <summary>
        /// Static connection replaced by InitializeCredentials whenever construction succeeds.
        /// </summary>
        public static ConnectionParam ConnectionParam;

        /// <summary>
        /// Description label used both to find the user's existing API key and to name a newly
        /// created one.
        /// </summary>
        private const string DescriptionAPIKey = "OBSEARCH";

        /// <summary>
        /// Reloads the configuration, decrypts each secret, and picks the port by SecureConnection.
        /// For example, SecureConnection "True" with HttpsDmsPort "8443" gives Port "8443". Any
        /// exception, such as bool.Parse failing or a decryption error, returns null.
        /// </summary>
        public static ConnectionParam GetConnection()
        {
            try
            {
                SearchConfiguration.Reload();

                // Checking for Base64 before decrypting lets an empty or non-Base64 stored value
                // become an empty string instead of throwing.
                var dmsPassword = (Utilities.IsBase64String(SearchConfiguration.Config.DmsPassword))
                    ? Utilities.Decryption(SearchConfiguration.Config.DmsPassword, Constants.Key)
                    : string.Empty;

                var dmsApiKey = (Utilities.IsBase64String(SearchConfiguration.Config.DmsApiKey))
                   ? Utilities.Decryption(SearchConfiguration.Config.DmsApiKey, Constants.Key)
                   : string.Empty;

                var proxyPassword = (Utilities.IsBase64String(SearchConfiguration.Config.ProxyPassword))
                    ? Utilities.Decryption(SearchConfiguration.Config.ProxyPassword, Constants.Key)
                    : string.Empty;

                var port = (bool.Parse(SearchConfiguration.Config.SecureConnection))
                    ? SearchConfiguration.Config.HttpsDmsPort
                    : SearchConfiguration.Config.HttpDmsPort;

                return new ConnectionParam(SearchConfiguration.Config.DmsUsername, dmsPassword, dmsApiKey, SearchConfiguration.Config.DmsAddress, port, bool.Parse(SearchConfiguration.Config.SecureConnection), SearchConfiguration.Config.ProxyAddress, SearchConfiguration.Config.ProxyPort, SearchConfiguration.Config.ProxyUsername, proxyPassword, SearchConfiguration.Config.DemandTypeProxy);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Stores the result in the static ConnectionParam. lastError is empty on success, or
        /// translated exception text on failure, in which case the static field keeps its previous
        /// value.
        /// </summary>
        public static void InitializeCredentials(string username, string passwordBox, string apiKey, string address, string httpport, string httpsport , bool secureConnection,
            string proxyAddress, string proxyPort, string proxyUsername,
            string proxyPassword, int demandTypeProxy, out string lastError)
        {
            lastError = string.Empty;

            try
            {
                var port = (secureConnection) ? httpsport : httpport;

                // Initialize credentials
                ConnectionParam = new ConnectionParam(username, passwordBox, apiKey, address, port, secureConnection, proxyAddress, proxyPort, proxyUsername, proxyPassword, demandTypeProxy);
            }
            catch (Exception ex)
            {
                LogFileManager.Error("Can't initialize credentials", typeof(DmsHelper), ex);
                lastError = Utilities.TraductionException(ex, Constants.Exception);
            }
        }

        /// <summary>
        /// Uses the in-memory Config without reloading the file. The DMS password and API key are
        /// decrypted without a Base64 check, and this method has no try, so a decryption error
        /// reaches the caller.
        /// </summary>
        public static void InitializeCredentialsFromConfigFile(out string lastError)
        {
            var secureConnection = (SearchConfiguration.Config.SecureConnection.ToLower() == "true");
            var password = Utilities.Decryption(SearchConfiguration.Config.DmsPassword, Constants.Key);
            var apiKey = Utilities.Decryption(SearchConfiguration.Config.DmsApiKey, Constants.Key);
            var proxyPassword = (Utilities.IsBase64String(SearchConfiguration.Config.ProxyPassword)) ? Utilities.Decryption(SearchConfiguration.Config.ProxyPassword, Constants.Key) : string.Empty;

            InitializeCredentials(SearchConfiguration.Config.DmsUsername, password, apiKey, SearchConfiguration.Config.DmsAddress, SearchConfiguration.Config.HttpDmsPort, SearchConfiguration.Config.HttpsDmsPort, secureConnection, SearchConfiguration.Config.ProxyAddress, SearchConfiguration.Config.ProxyPort, SearchConfiguration.Config.ProxyUsername, proxyPassword, SearchConfiguration.Config.DemandTypeProxy, out lastError);
        }

        /// <summary>
        /// Returns the user's folder and server version, or null. On failure, lastError holds a
        /// message key for the caller to show. lastError is first cleared by GetObWsRequest and
        /// then overwritten by the catch blocks.
        /// </summary>
        public static DmsFolder Version(ConnectionParam connectionParam, ref string lastError)
        {
            DmsFolder version;

            ObWsRequest wsRequest = null;

            try
            {
                wsRequest = GetObWsRequest(connectionParam, SearchConfiguration.Config.TimeOut, out lastError);

                var response = WSRestV2Facade.Version(new ObRequestVersion(wsRequest));

                // int.Parse throws on a non-numeric folder id. The general catch handles that and
                // reports the OtherError key.
                version = new DmsFolder(int.Parse(response.Version.user.userFolder.id), response.Version.user.userFolder.path, response.Version.app.version, response.Version.user.username, connectionParam.ApiKey);
            }
            catch (OpenBeeApi.Common.ObException obEx)
            {
                // INTERNAL_ERROR counts as a username problem only when its message is
                // USER_DISABLED_NOT_ALLOWED_CONNECTION; any other INTERNAL_ERROR jumps to default.
                // Every ObException is also logged at info level after the switch.
                switch (obEx.code)
                {
                    case "INTERNAL_ERROR":
                        if (obEx.Message == "USER_DISABLED_NOT_ALLOWED_CONNECTION")
                        {
                            lastError = "LandaTia.Authenticate.UsernameIncorect";
                            LogFileManager.Error("Incorect username", typeof(DmsHelper), obEx);
                            break;
                        }
                        goto default;
                    case "INVALID_CREDENTIALS":
                        lastError = "LandaTia.Authenticate.IncorrectPassword";
                        LogFileManager.Error("Incorrect password", typeof(DmsHelper), obEx);
                        break;
                    case "INVALID_LICENSE":
                        lastError = "LandaTia.Authenticate.LicenceApiNotActive";
                        LogFileManager.Error("API licence is not activated", typeof(DmsHelper), obEx);
                        break;
                    default:
                        lastError = "LandaTia.Authenticate.OtherError";
                        LogFileManager.Error("There was an error in the authentication process", typeof(DmsHelper), obEx);
                        break;
                }
                LogFileManager.Info("Fail to connect to server", typeof(DmsHelper), obEx);
                return null;
            }
            catch (System.Net.WebException webEx)
            {
                lastError = Utilities.TraductionException(webEx, Constants.WebException);
                // The null-conditional guards against wsRequest never having been assigned.
                LogFileManager.Error("Fail to connect to server for data site=" + wsRequest?.Url + " connectionData", typeof(DmsHelper), webEx);
                return null;
            }
            catch (Exception ex)
            {
                lastError = "LandaTia.Authenticate.OtherError";
                LogFileManager.Error("Fail to connect to server", typeof(DmsHelper), ex);
                return null;
            }

            return version;
        }

        /// <summary>
        /// The request is built outside the try. A failure there, including GetConnection()
        /// returning null, surfaces as the generic exception from GetObWsRequest without passing
        /// through these catch blocks. Failures inside the try set lastError and are rethrown with
        /// their original stack.
        /// </summary>
        public static ObResponseSearchGet Search(string keywords,  ref string lastError)
        {
            ObResponseSearchGet response;

            ObWsRequest wsRequest = GetObWsRequest(GetConnection(), SearchConfiguration.Config.TimeOut, out lastError);

            try
            {
                response = WSRestV2Facade.SearchGet(new ObRequestSearchGet(wsRequest, keywords));
            }
            catch (OpenBeeApi.Common.ObException obEx)
            {
                switch (obEx.code)
                {
                    // Only this code is mapped. Other ObException codes leave lastError as the
                    // empty string set by GetObWsRequest.
                    case "INVALID_REQUEST_PARAMETER":
                        lastError = "LandaTia.Search.InvalidRequestParameter";
                        break;
                }
                LogFileManager.Info("Fail to execute ws", typeof(DmsHelper), obEx);
                throw;
            }
            catch (System.Net.WebException webEx)
            {
                lastError = Utilities.TraductionException(webEx, Constants.WebException);
                LogFileManager.Error("Fail to connect to server for data site=" + wsRequest.Url + " connectionData", typeof(DmsHelper), webEx);
                throw;
            }
            catch (Exception ex)
            {
                lastError = "LandaTia.Authenticate.OtherError";
                LogFileManager.Error("Fail to connect to server", typeof(DmsHelper), ex);
                throw;
            }

            return response;
        }

        /// <summary>
        /// Has no error handling: configuration, request and response failures all propagate. The
        /// error text from GetObWsRequest is discarded.
        /// </summary>
        public static String GetAuthentificationToken()
        {
            string outError;
            ObWsRequest wsRequest = GetObWsRequest(GetConnection(), SearchConfiguration.Config.TimeOut, out outError);
            var wsResponse = WSRestV2Facade.SsoTokenGet(new ObRequestSsoGET(wsRequest));
            return wsResponse.AuthToken.authz_token;
        }

        /// <summary>
        /// A ManualProxy setting uses the configured proxy address and credentials. AutomaticProxy
        /// uses a WebProxy with no address and null credentials. Any other value passes a null
        /// proxy. The keep-alive, chunking and buffering flags come from SearchConfiguration.Config
        /// rather than from the connection, so the configuration must already be loaded. Any
        /// failure is logged, translated into lastError, and replaced by a new exception with a
        /// fixed message and no inner exception.
        /// </summary>
        private static ObWsRequest GetObWsRequest(ConnectionParam connection, int timeOut, out string lastError)
        {
            System.Net.WebProxy proxy = null;
            lastError = string.Empty ;
            try
            {
                if (connection.DemandTypeProxy.Equals(Constants.ManualProxy))
                    proxy = Common.Utility.Utilities.CreateProxy(connection.ProxyUsername, connection.ProxyPassword, connection.ProxyAddress, connection.ProxyPort);
                else if (connection.DemandTypeProxy.Equals(Constants.AutomaticProxy))
                    proxy = new System.Net.WebProxy { Credentials = null };


                return new OpenBeeApi.Common.Request.ObWsRequest(connection.Username, connection.Password, connection.ApiKey,
                                                                            connection.Address, connection.Port, connection.SecureConnection,
                                                                            proxy, timeOut, null,
                                                                            SearchConfiguration.Config.HttpWebRequestKeepAlive,
                                                                            SearchConfiguration.Config.SendChunked,
                                                                            SearchConfiguration.Config.AllowWriteStreamBuffering);
            }
            catch (Exception ex)
            {
                LogFileManager.Error("Can't initialize credentials", typeof(DmsHelper), ex);
                lastError = Utilities.TraductionException(ex, Constants.Exception);
                throw new Exception("Can't Initialise ObWsRequest object");
            }
        }

        /// <summary>
        /// Returns the first key whose description equals DescriptionAPIKey. If none exists, it
        /// creates one with that description and returns the new key. It returns null when Address,
        /// Port, Username or Password is empty, or on any failure.
        /// </summary>
        public static string GetApiKey(ConnectionParam connection, int timeOut)
        {
            LogFileManager.Debug($"Start GetApiKey ({connection.Address}:{connection.Port}, {connection.Username})", typeof(DmsHelper), null);
            string outError = string.Empty;
            string apiKeyResult = string.Empty;
            OpenBeeApi.WSRestV3Response.ApiKey.ObResponseGetApiKeys response = null;
            OpenBeeApi.WSRestV3Response.ApiKey.ObResponseAddApiKeys responseAddApi = null;

            try
            {
                if (string.IsNullOrEmpty(connection.Address) || string.IsNullOrEmpty(connection.Port) || string.IsNullOrEmpty(connection.Username) || string.IsNullOrEmpty(connection.Password))
                {
                    LogFileManager.Error("Fields mandatory not entered", typeof(DmsHelper), null);
                    return null;
                }

                var wsRequest = new OpenBeeApi.WSRestV3Request.ApiKey.ObRequestGetApiKeys(GetObWsRequest(connection, timeOut, out outError));

                response = OpenBeeApi.WSRestV3Facade.GetApiKeys(wsRequest);
                // When several keys share the description, FirstOrDefault returns the first one in
                // response order.
                if (response.ApiKeys != null && response.ApiKeys.Any() && response.ApiKeys.Where(x => x.description == DescriptionAPIKey).Any())
                {
                    apiKeyResult = response.ApiKeys.Where(x => x.description == DescriptionAPIKey).FirstOrDefault().api_key;
                }
                else
                {
                    // The add call gets its own base request from GetObWsRequest instead of
                    // reusing the one from the list call.
                    var requestAddApi = new OpenBeeApi.WSRestV3Request.ApiKey.ObRequestAddApiKey(GetObWsRequest(connection, timeOut, out outError), DescriptionAPIKey);
                    responseAddApi = OpenBeeApi.WSRestV3Facade.AddApiKey(requestAddApi);
                    apiKeyResult = responseAddApi.ApiKey.api_key;
                }
            }
            catch (OpenBeeApi.Common.ObException obEx)
            {
                // Uses the same classification as Version, but only logs, since this method has no
                // error output and every case returns null.
                switch (obEx.code)
                {
                    case "INTERNAL_ERROR":
                        if (obEx.Message == "USER_DISABLED_NOT_ALLOWED_CONNECTION")
                        {
                            LogFileManager.Error("Incorrect username", typeof(DmsHelper), obEx);
                            break;
                        }
                        goto default;
                    case "INVALID_CREDENTIALS":
                        LogFileManager.Error("Incorrect password", typeof(DmsHelper), obEx);
                        break;
                    case "INVALID_LICENSE":
                        LogFileManager.Error("API licence is not activated", typeof(DmsHelper), obEx);
                        break;
                    default:
                        LogFileManager.Error("There was an error in the authentication process", typeof(DmsHelper), obEx);
                        break;
                }
                LogFileManager.Error("Fail to connect to server", typeof(DmsHelper), obEx);
                return null;
            }
            catch (System.Net.WebException webEx)
            {
                LogFileManager.Error("Error GetApiKey", typeof(DmsHelper), webEx);
                return null;
            }
            catch (Exception ex)
            {
                LogFileManager.Error("Error GetApiKey", typeof(DmsHelper), ex);
                return null;
            }
            return apiKeyResult;
        }

        /// <summary>
        /// Encrypts a new password into Config as Base64 only when a non-empty one is given, so
        /// passing "" keeps the stored value. It then decrypts whatever is stored, so both the
        /// result and the static ConnectionParam get plain text. The API key always comes from the
        /// stored configuration. Config changes here stay in memory until SearchConfiguration.Save
        /// is called.
        /// </summary>
        public static ConnectionParam GetConnection(string dmsPass, string proxyPass, string userId, string dmsUrl, string dmsPort, bool secureConnection, string proxyUrl, string proxyPort, string proxyLogin, int selectedProxyType)
        {
            try
            {
                string outError;
                string dmsPassword;
                string dmsApiKey;
                string proxyPassword;

                if (!string.IsNullOrEmpty(dmsPass))
                {
                    var encryptPass = Utilities.Encryption(dmsPass, Constants.Key);
                    SearchConfiguration.Config.DmsPassword = Convert.ToBase64String(encryptPass);
                }

                if (!string.IsNullOrEmpty(proxyPass))
                {
                    var encryptProxyPass = Utilities.Encryption(proxyPass, Constants.Key);
                    SearchConfiguration.Config.ProxyPassword = Convert.ToBase64String(encryptProxyPass);
                }

                dmsPassword = (Utilities.IsBase64String(SearchConfiguration.Config.DmsPassword))? Utilities.Decryption(SearchConfiguration.Config.DmsPassword, Constants.Key): string.Empty;

                dmsApiKey = (Utilities.IsBase64String(SearchConfiguration.Config.DmsApiKey)) ? Utilities.Decryption(SearchConfiguration.Config.DmsApiKey, Constants.Key) : string.Empty;

                proxyPassword = (Utilities.IsBase64String(SearchConfiguration.Config.ProxyPassword))
                    ? Utilities.Decryption(SearchConfiguration.Config.ProxyPassword, Constants.Key)
                    : string.Empty;

                var connectionData = new ConnectionParam(userId, dmsPassword, dmsApiKey, dmsUrl, dmsPort, secureConnection, proxyUrl, proxyPort, proxyLogin, proxyPassword, selectedProxyType);
                // dmsPort is passed as both the HTTP and the HTTPS port, so the static connection
                // uses dmsPort whichever way secureConnection is set. outError is not checked.
                InitializeCredentials(userId, dmsPassword, dmsApiKey, dmsUrl, dmsPort, dmsPort, secureConnection, proxyUrl, proxyPort, proxyLogin, proxyPassword, selectedProxyType, out outError);
                return connectionData;
            }
            catch (Exception ex)
            {
                LogFileManager.Error("An error occured when saving configuration", typeof(ConnectionParam), ex);
                return null;
            }
        }
    }
}
