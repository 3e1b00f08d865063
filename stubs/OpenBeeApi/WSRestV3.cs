// Replacement for the Open Bee DMS client library (the maker's, not to be had): the v3 API key web services
// LandaTia calls, their requests and their answers.
using System.Collections.Generic;
using OpenBeeApi.Common.Request;
using OpenBeeApi.WSRestV3Request.ApiKey;
using OpenBeeApi.WSRestV3Response.ApiKey;

namespace OpenBeeApi
{
    /// <summary>
    ///     Calls of the v3 API key web services.
    /// </summary>
    public static class WSRestV3Facade
    {
        public const string ApiKeysPath = "/ws/v3/apikeys";

        public static ObResponseGetApiKeys GetApiKeys(ObRequestGetApiKeys request)
            => request.WsRequest.Send<ObResponseGetApiKeys>("GET", ApiKeysPath);

        public static ObResponseAddApiKeys AddApiKey(ObRequestAddApiKey request)
            => request.WsRequest.Send<ObResponseAddApiKeys>("POST", ApiKeysPath, new ApiKeyItem { description = request.Description });
    }
}

namespace OpenBeeApi.WSRestV3Request.ApiKey
{
    public class ObRequestGetApiKeys : ObRequest
    {
        public ObRequestGetApiKeys(ObWsRequest wsRequest) : base(wsRequest)
        {
        }
    }

    public class ObRequestAddApiKey : ObRequest
    {
        public ObRequestAddApiKey(ObWsRequest wsRequest, string description) : base(wsRequest)
        {
            Description = description;
        }

        public string Description { get; }
    }
}

namespace OpenBeeApi.WSRestV3Response.ApiKey
{
    public class ObResponseGetApiKeys
    {
        public List<ApiKeyItem> ApiKeys;
    }

    public class ObResponseAddApiKeys
    {
        public ApiKeyItem ApiKey;
    }

    public class ApiKeyItem
    {
        public string description;
        public string api_key;
    }
}
