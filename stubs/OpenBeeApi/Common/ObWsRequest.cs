// Replacement for the Open Bee DMS client library (the maker's, not to be had): the connection to a DMS
// and the HTTP requests made through it.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace OpenBeeApi.Common.Request
{
    /// <summary>
    ///     Connection data of the DMS web services: address, account, proxy and HTTP options.
    /// </summary>
    public class ObWsRequest
    {
        public ObWsRequest(string username, string password, string apiKey, string address, string port, bool secureConnection,
                           IWebProxy proxy, int timeOut, string userAgent, bool keepAlive, bool sendChunked, bool allowWriteStreamBuffering)
        {
            Username = username;
            Password = password;
            ApiKey = apiKey;
            Address = address;
            Port = port;
            SecureConnection = secureConnection;
            Proxy = proxy;
            TimeOut = timeOut;
            UserAgent = userAgent;
            KeepAlive = keepAlive;
            SendChunked = sendChunked;
            AllowWriteStreamBuffering = allowWriteStreamBuffering;
        }

        public string Username { get; }
        public string Password { get; }
        public string ApiKey { get; }
        public string Address { get; }
        public string Port { get; }
        public bool SecureConnection { get; }
        public IWebProxy Proxy { get; }
        public int TimeOut { get; }
        public string UserAgent { get; }
        public bool KeepAlive { get; }
        public bool SendChunked { get; }
        public bool AllowWriteStreamBuffering { get; }

        public string Url => $"{(SecureConnection ? "https" : "http")}://{Address}:{Port}";

        /// <summary>
        ///     Sends a request to the DMS and reads its JSON answer; an error answer with a code becomes an ObException.
        /// </summary>
        internal T Send<T>(string method, string path, object body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.Method = method;
            request.Proxy = Proxy;
            request.Timeout = TimeOut;
            request.ReadWriteTimeout = TimeOut;
            request.KeepAlive = KeepAlive;
            request.AllowWriteStreamBuffering = AllowWriteStreamBuffering;
            request.Accept = "application/json";
            if (UserAgent != null)
                request.UserAgent = UserAgent;
            request.Headers[HttpRequestHeader.Authorization] = string.IsNullOrEmpty(ApiKey)
                ? "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Username + ":" + Password))
                : "ApiKey " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Username + ":" + ApiKey));
            if (body != null)
            {
                var data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                request.ContentType = "application/json";
                request.SendChunked = SendChunked;
                if (!SendChunked)
                    request.ContentLength = data.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(data, 0, data.Length);
            }
            try
            {
                using (var response = request.GetResponse())
                    return JsonConvert.DeserializeObject<T>(Read(response));
            }
            catch (WebException ex) when (ex.Response != null)
            {
                ObError error = null;
                try
                {
                    error = JsonConvert.DeserializeObject<ObError>(Read(ex.Response));
                }
                catch (JsonException)
                {
                }
                if (error?.code == null)
                    throw;
                throw new ObException(error.code, error.message);
            }
        }

        private static string Read(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }

    /// <summary>
    ///     A web service request, made through the connection it holds.
    /// </summary>
    public abstract class ObRequest
    {
        protected ObRequest(ObWsRequest wsRequest)
        {
            WsRequest = wsRequest;
        }

        public ObWsRequest WsRequest { get; }
    }

    /// <summary>
    ///     Body of an error answer.
    /// </summary>
    public class ObError
    {
        public string code;
        public string message;
    }
}
