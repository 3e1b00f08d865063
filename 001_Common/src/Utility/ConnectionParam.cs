/*
 * Carries one set of server and proxy credentials, with passwords already decrypted, from
 * DmsHelper to the request builder. The constructor maps parameters by position: usserId to
 * Username, dmsUrl to Address, and proxyType to DemandTypeProxy. Port holds only the single port
 * chosen for the connection.
 */
namespace Common.Utility
{
    public class ConnectionParam
    {
        /// <summary>
        /// Several adjacent string parameters share the same type, so swapping arguments compiles
        /// silently; callers must keep this exact order.
        /// </summary>
        public ConnectionParam(string usserId, string password, string apiKey, string dmsUrl, string dmsPort, bool secureConnection,
                                                                                             string proxyUrl, string proxyPort, string proxyLogin,
                                                                                             string proxyPassword, int proxyType)
        {
            Username = usserId;
            Password = password;
            ApiKey = apiKey;
            Address = dmsUrl;
            Port = dmsPort;
            SecureConnection = secureConnection;
            ProxyAddress = proxyUrl;
            ProxyPort = proxyPort;
            ProxyUsername = proxyLogin;
            ProxyPassword = proxyPassword;
            DemandTypeProxy = proxyType;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string ApiKey { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Already resolved from the HTTP or HTTPS setting by the caller, based on
        /// SecureConnection.
        /// </summary>
        public string Port { get; set; }

        public bool SecureConnection { get; set; }

        public string ProxyAddress { get; set; }

        public string ProxyPort { get; set; }

        public string ProxyUsername { get; set; }

        public string ProxyPassword { get; set; }

        public int DemandTypeProxy { get; set; }
    }
}
