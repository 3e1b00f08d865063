using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Common.Utility
{
    public static class Utilities
    {
        public static bool IsBase64String(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length % 4 != 0)
                return false;
            try
            {
                Convert.FromBase64String(text);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        ///     Encrypts the text for the current Windows user (DPAPI), the key as entropy (null for an empty text)
        /// </summary>
        public static byte[] Encryption(string text, string key)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(key), DataProtectionScope.CurrentUser);
        }

        /// <summary>
        ///     Decrypts the Base64 text that Encryption made with the key (empty gives empty)
        /// </summary>
        public static string Decryption(string base64Text, string key)
        {
            if (string.IsNullOrEmpty(base64Text))
                return string.Empty;
            var data = ProtectedData.Unprotect(Convert.FromBase64String(base64Text), Encoding.UTF8.GetBytes(key), DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        ///     The I18n key of an exception: prefix.Status for a WebException, else the prefix
        /// </summary>
        public static string TraductionException(Exception exception, string prefix)
        {
            var webException = exception as WebException;
            return webException != null ? prefix + "." + webException.Status : prefix;
        }

        public static WebProxy CreateProxy(string user, string password, string address, string port)
        {
            var proxy = new WebProxy(address, int.Parse(port));
            if (!string.IsNullOrEmpty(user))
                proxy.Credentials = new NetworkCredential(user, password);
            return proxy;
        }

        /// <summary>
        ///     Creates the folder when missing; true once it exists
        /// </summary>
        public static bool CreateConfigDirectory(string folder)
        {
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return Directory.Exists(folder);
        }

        /// <summary>
        ///     Compares two versions part by part, as numbers
        /// </summary>
        public static VersionComparator CompareVersions(string version, string minimalVersion)
        {
            var parts = version.Split('.');
            var minimalParts = minimalVersion.Split('.');
            for (var i = 0; i < Math.Max(parts.Length, minimalParts.Length); i++)
            {
                var comparison = Number(parts, i).CompareTo(Number(minimalParts, i));
                if (comparison != 0)
                    return comparison < 0 ? VersionComparator.GgVersionIsInferior : VersionComparator.GgVersionIsSuperior;
            }
            return VersionComparator.GgVersionIsEqual;
        }

        private static int Number(string[] parts, int index)
        {
            var digits = index < parts.Length ? new string(parts[index].TakeWhile(char.IsDigit).ToArray()) : string.Empty;
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }
    }
}
