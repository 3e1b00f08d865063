// Replacement for the Open Bee DMS client library (the maker's, not to be had): the v2 web services
// LandaTia calls (version, search, single sign-on token), their requests and their answers.
using System;
using System.Collections.Generic;
using OpenBeeApi.Common.Request;
using OpenBeeApi.WSRestV2Request;
using OpenBeeApi.WSRestV2Request.Search;
using OpenBeeApi.WSRestV2Response;
using OpenBeeApi.WSRestV2Response.Search;

namespace OpenBeeApi
{
    /// <summary>
    ///     Calls of the v2 web services.
    /// </summary>
    public static class WSRestV2Facade
    {
        public const string VersionPath = "/ws/v2/version";
        public const string SearchPath = "/ws/v2/search";
        public const string SsoTokenPath = "/ws/v2/sso/token";

        public static ObResponseVersion Version(ObRequestVersion request)
            => request.WsRequest.Send<ObResponseVersion>("GET", VersionPath);

        public static ObResponseSearchGet SearchGet(ObRequestSearchGet request)
            => request.WsRequest.Send<ObResponseSearchGet>("GET", SearchPath + "?keywords=" + Uri.EscapeDataString(request.Keywords ?? string.Empty));

        public static ObResponseSsoGet SsoTokenGet(ObRequestSsoGET request)
            => request.WsRequest.Send<ObResponseSsoGet>("GET", SsoTokenPath);
    }
}

namespace OpenBeeApi.WSRestV2Request
{
    public class ObRequestVersion : ObRequest
    {
        public ObRequestVersion(ObWsRequest wsRequest) : base(wsRequest)
        {
        }
    }

    public class ObRequestSsoGET : ObRequest
    {
        public ObRequestSsoGET(ObWsRequest wsRequest) : base(wsRequest)
        {
        }
    }
}

namespace OpenBeeApi.WSRestV2Request.Search
{
    public class ObRequestSearchGet : ObRequest
    {
        public ObRequestSearchGet(ObWsRequest wsRequest, string keywords) : base(wsRequest)
        {
            Keywords = keywords;
        }

        public string Keywords { get; }
    }
}

namespace OpenBeeApi.WSRestV2Response
{
    public class ObResponseVersion
    {
        public VersionInfo Version;
    }

    public class VersionInfo
    {
        public VersionUser user;
        public AppInfo app;
    }

    public class VersionUser
    {
        public string username;
        public UserFolder userFolder;
    }

    public class UserFolder
    {
        public string id;
        public string path;
    }

    public class AppInfo
    {
        public string version;
    }

    public class ObResponseSsoGet
    {
        public AuthToken AuthToken;
    }

    public class AuthToken
    {
        public string authz_token;
    }
}

namespace OpenBeeApi.WSRestV2Response.Search
{
    public class ObResponseSearchGet
    {
        public List<Document> documents;
    }

    public class Document
    {
        public string id;
        public string name;
        public string extension;
        public string path;
        public string type;
        public DateTime date;
    }
}
