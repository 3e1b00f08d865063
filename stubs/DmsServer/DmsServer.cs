// Stand-in for the Open Bee DMS server (the maker's, not to be had): one user, API keys kept in memory,
// a search over the files of a folder and single sign-on tokens, answered on 127.0.0.1 only in the
// paths and JSON shapes that stubs/OpenBeeApi uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using OpenBeeApi;
using OpenBeeApi.Common;
using OpenBeeApi.Common.Request;
using OpenBeeApi.WSRestV2Response;
using OpenBeeApi.WSRestV2Response.Search;
using OpenBeeApi.WSRestV3Response.ApiKey;

namespace DmsServer
{
    /// <summary>
    ///     The stand-in DMS: started and stopped in-process, or by Program's Main.
    /// </summary>
    public class DmsServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<ApiKeyItem> _apiKeys = new List<ApiKeyItem>();
        private readonly string _user;
        private readonly string _password;
        private readonly string _documents;
        private readonly string _version;
        private readonly UserFolder _userFolder;

        public DmsServer(int port, string user, string password, string documents, string version, string folderId, string folderPath)
        {
            Port = port;
            _user = user;
            _password = password;
            _documents = Path.GetFullPath(documents);
            _version = version;
            _userFolder = new UserFolder { id = folderId, path = folderPath };
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public int Port { get; }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            object answer;
            var status = HttpStatusCode.OK;
            try
            {
                answer = Handle(context.Request);
            }
            catch (ObException ex)
            {
                status = ex.code == "INVALID_CREDENTIALS" ? HttpStatusCode.Unauthorized
                    : ex.code == "NOT_FOUND" ? HttpStatusCode.NotFound : HttpStatusCode.BadRequest;
                answer = new ObError { code = ex.code, message = ex.Message };
            }
            var data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            try
            {
                context.Response.StatusCode = (int)status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Answer not sent: " + ex.Message);
            }
        }

        private object Handle(HttpListenerRequest request)
        {
            Authenticate(request.Headers["Authorization"]);
            switch (request.HttpMethod + " " + request.Url.AbsolutePath)
            {
                case "GET " + WSRestV2Facade.VersionPath:
                    return new ObResponseVersion
                    {
                        Version = new VersionInfo
                        {
                            user = new VersionUser { username = _user, userFolder = _userFolder },
                            app = new AppInfo { version = _version }
                        }
                    };
                case "GET " + WSRestV2Facade.SearchPath:
                    return Search(request.QueryString["keywords"]);
                case "GET " + WSRestV2Facade.SsoTokenPath:
                    return new ObResponseSsoGet { AuthToken = new AuthToken { authz_token = NewSecret() } };
                case "GET " + WSRestV3Facade.ApiKeysPath:
                    lock (_apiKeys)
                        return new ObResponseGetApiKeys { ApiKeys = _apiKeys.ToList() };
                case "POST " + WSRestV3Facade.ApiKeysPath:
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var apiKey = new ApiKeyItem { description = JsonConvert.DeserializeObject<ApiKeyItem>(body)?.description, api_key = NewSecret() };
                    lock (_apiKeys)
                        _apiKeys.Add(apiKey);
                    return new ObResponseAddApiKeys { ApiKey = apiKey };
                default:
                    throw new ObException("NOT_FOUND", "No web service at " + request.Url.AbsolutePath);
            }
        }

        /// <summary>
        ///     Accepts the user with the password (Basic) or with one of the user's API keys (ApiKey)
        /// </summary>
        private void Authenticate(string authorization)
        {
            var scheme = authorization?.Split(' ')[0];
            string[] credentials = null;
            try
            {
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(scheme.Length + 1))).Split(new[] { ':' }, 2);
            }
            catch (Exception)
            {
            }
            bool valid;
            lock (_apiKeys)
                valid = credentials?.Length == 2 && credentials[0] == _user
                        && (scheme == "Basic" && credentials[1] == _password
                            || scheme == "ApiKey" && _apiKeys.Any(k => k.api_key == credentials[1]));
            if (!valid)
                throw new ObException("INVALID_CREDENTIALS", "Invalid credentials");
        }

        /// <summary>
        ///     The files whose name holds every keyword, case-insensitive
        /// </summary>
        private ObResponseSearchGet Search(string keywords)
        {
            var words = (keywords ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                throw new ObException("INVALID_REQUEST_PARAMETER", "Keywords are required");
            var files = Directory.GetFiles(_documents, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToList();
            var documents = files
                .Where(f => words.All(w => Path.GetFileName(f).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
                .Select(f => new Document
                {
                    id = (files.IndexOf(f) + 1).ToString(),
                    name = Path.GetFileNameWithoutExtension(f),
                    extension = Path.GetExtension(f).TrimStart('.'),
                    path = "/" + Path.GetDirectoryName(f).Substring(_documents.Length).Replace('\\', '/').Trim('/'),
                    type = "document",
                    date = File.GetLastWriteTime(f)
                })
                .ToList();
            return new ObResponseSearchGet { documents = documents };
        }

        private static string NewSecret()
        {
            var bytes = new byte[24];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_');
        }
    }
}
