// Replacement for the Open Bee DMS client library (the maker's, not to be had): the error a DMS answers.
using System;

namespace OpenBeeApi.Common
{
    /// <summary>
    ///     Error answered by the DMS: its code and its message.
    /// </summary>
    public class ObException : Exception
    {
        public string code;

        public ObException(string code, string message) : base(message)
        {
            this.code = code;
        }
    }
}
