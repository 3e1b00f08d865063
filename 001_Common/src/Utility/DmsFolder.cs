/*
 * Holds what DmsHelper.Version extracts from the server's version response: the user's folder id
 * and path, the server application version, the username, and the API key used for the call.
 */
using Common;
using System;

namespace Common.Utility
{
    public class DmsFolder
    {
        public DmsFolder(int id, string path, string dmsVersion, string userName, string apiKey)
        {
            this.Id = id;
            this.Path = path;
            this.Version = dmsVersion;
            this.UserName = userName;
            this.ApiKey = apiKey;
        }

        public int Id { get; set; }
        public string Path { get; set; }
        public string Version { get; set; }
        public string UserName { get; set; }
        public string ApiKey { get; set; }

    }
}
