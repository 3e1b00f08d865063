/*
 * Holds server and proxy connection settings, serialized as XML with root element Connection. The
 * constructor sets the defaults that a fresh file receives. XmlSerializer also calls the
 * constructor before reading, so elements missing from the file keep these defaults. Load reads
 * Resources.Config.ConfigFile into the static Config. If the file is absent, Load first saves the
 * current instance there and reads it back. DmsHelper calls Reload before building most
 * connections, so changes on disk take effect on the next call. Resources.Load must have set
 * Resources.Config first; otherwise the resulting exception is caught and logged, and Config stays
 * at defaults.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Common.Utility;

namespace Common
{
    [XmlRoot("Connection")]
    public class SearchConfiguration
    {
        /// <summary>
        /// The one instance shared by DmsHelper. Load and Reload replace it, so callers must not
        /// hold on to an older reference.
        /// </summary>
        [XmlIgnore]
        public static SearchConfiguration Config;

        [XmlElement("Language")] public string Language;

        /// <summary>
        /// XML element names differ from the field names here: "Username" maps to DmsUsername,
        /// "Password" to DmsPassword, and so on.
        /// </summary>
        [XmlElement("Username")] public string DmsUsername;

        /// <summary>
        /// Stored as Base64 of encrypted bytes, written by DmsHelper.GetConnection(string, ...).
        /// Readers decrypt it only when it is valid Base64, so the default empty string yields an
        /// empty password.
        /// </summary>
        [XmlElement("Password")] public string DmsPassword;

        [XmlElement("ApiKey")] public string DmsApiKey;

        [XmlElement("Address")] public string DmsAddress;

        [XmlElement("PortHttp")] public string HttpDmsPort;

        [XmlElement("PortHttps")] public string HttpsDmsPort;

        /// <summary>
        /// Kept as text. DmsHelper.GetConnection() reads it with bool.Parse, which accepts "True"
        /// or "False" in any case; other text makes that method return null.
        /// InitializeCredentialsFromConfigFile treats anything but "true" (ignoring case) as false.
        /// The value selects HttpsDmsPort or HttpDmsPort.
        /// </summary>
        [XmlElement("SecureConnection")] public string SecureConnection;

        [XmlElement("AddressProxy")] public string ProxyAddress;

        [XmlElement("PortProxy")] public string ProxyPort;

        [XmlElement("UsernameProxy")] public string ProxyUsername;

        [XmlElement("PasswordProxy")] public string ProxyPassword;

        /// <summary>
        /// Compared with Constants.ManualProxy and Constants.AutomaticProxy in
        /// DmsHelper.GetObWsRequest. Any other value means the request is built with no proxy.
        /// </summary>
        [XmlElement("DemandTypeProxy")] public int DemandTypeProxy;

        [XmlElement("UseProxy")] public int UseProxy;

        [XmlElement("ProxyAuthentification")] public int ProxyAuthentification;

        /// <summary>
        /// Passed unchanged as the timeout of every web-service request built by DmsHelper.
        /// </summary>
        [XmlElement("TimeOut")] public int TimeOut;

        [XmlElement("HttpWebRequestKeepAlive")]public bool HttpWebRequestKeepAlive;

        [XmlElement("SendChunked")]public bool SendChunked;

        [XmlElement("AllowWriteStreamBuffering")]public bool AllowWriteStreamBuffering;

        [XmlElement("MinimalDmsVersion")] public string MinimalDmsVersion;

        /// <summary>
        /// Modifiers and KeyCode have no XmlElement attribute, but as public fields they are still
        /// serialized under their own names; KeyCode is written as the Keys enum name.
        /// </summary>
        public string Modifiers;

        public Keys KeyCode;

        public SearchConfiguration()
        {
            DmsUsername = string.Empty;
            DmsPassword = string.Empty;
            DmsApiKey = string.Empty;
            DmsAddress = string.Empty;
            // Defaults to secure, so the HTTPS port is chosen unless the file says otherwise.
            SecureConnection = "True";
            HttpDmsPort = Constants.DefaultHttpDmsPort;
            HttpsDmsPort = Constants.DefaultHttpsDmsPort;
            ProxyAddress = string.Empty;
            ProxyPort = string.Empty;
            ProxyUsername = string.Empty;
            ProxyPassword = string.Empty;
            DemandTypeProxy = Constants.NoProxy;
            UseProxy = 0;
            ProxyAuthentification = 0;
            TimeOut = 30000;
            HttpWebRequestKeepAlive = false;
            SendChunked = false;
            AllowWriteStreamBuffering = true;
            Modifiers = Constants.DefaultModifiers;
            KeyCode = Constants.DefaultKeyCode;
            Language = Constants.FrAcronym;
            MinimalDmsVersion = "6.3.0";
        }

        /// <summary>
        /// Creating a default instance first means that, if Load fails, Config holds default values
        /// rather than the previous settings or null.
        /// </summary>
        public static void Reload()
        {
            try
            {
                Config = new SearchConfiguration();
                Config.Load();
            }
            catch (Exception ex)
            {
                LogFileManager.Error("Config not loaded", typeof(SearchConfiguration), ex);
            }
        }

        /// <summary>
        /// Returns true only when the file already existed and was read. When the file is created
        /// from this instance and read back, Config is populated but the method returns false.
        /// </summary>
        public bool Load()
        {
            var loaded = false;
            try
            {
                if (File.Exists(Resources.Config.ConfigFile))
                {
                    Config = ObjectXMLSerializer<SearchConfiguration>.Load(Resources.Config.ConfigFile);
                    loaded = true;
                }
                else
                {
                    // Saves this instance, which holds defaults when called from Reload. Reading
                    // the file back makes Config a separate instance rather than this one.
                    Save(Resources.Config.ConfigFile);
                    Config = ObjectXMLSerializer<SearchConfiguration>.Load(Resources.Config.ConfigFile);
                }
            }
            catch (Exception ex)
            {
                LogFileManager.Debug("Config not loaded", GetType(), ex);
            }

            return loaded;
        }

        /// <summary>
        /// Same logic as Load(), but with a caller-supplied path instead of
        /// Resources.Config.ConfigFile.
        /// </summary>
        public bool Load(string path)
        {
            var loaded = false;
            try
            {
                if (File.Exists(path))
                {
                    Config = ObjectXMLSerializer<SearchConfiguration>.Load(path);
                    loaded = true;
                }
                else
                {
                    Save(path);
                    Config = ObjectXMLSerializer<SearchConfiguration>.Load(path);
                }
            }
            catch (Exception ex)
            {
                LogFileManager.Debug("Config not loaded", GetType(), ex);
            }

            return loaded;
        }

        /// <summary>
        /// Serializes only when Utilities.CreateConfigDirectory reports success for the target
        /// directory. Returns whether serialization ran. Any exception is logged at debug level and
        /// yields false.
        /// </summary>
        public bool Save(string filePath)
        {
            var saved = false;
            try
            {
                if (Utilities.CreateConfigDirectory(Path.GetDirectoryName(filePath)))
                {
                    ObjectXMLSerializer<SearchConfiguration>.Save(this, filePath);
                    saved = true;
                }
                LogFileManager.Debug("Config not saved", GetType(), null);
            }
            catch (UnauthorizedAccessException ex)
            {
                LogFileManager.Debug("Config not saved", GetType(), ex);
            }
            catch (Exception ex)
            {
                LogFileManager.Debug("Config not saved", GetType(), ex);
            }

            return saved;
        }
    }
}
