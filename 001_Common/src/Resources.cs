/*
 * Holds branding, colour and naming settings read from an XML file whose root element is
 * Resources, and derives the per-user configuration and log paths from ClientName and
 * ShortDefaultProductFolder. Load deserializes the file into the static Config property.
 * SearchConfiguration then reads Resources.Config.ConfigFile, so Load must succeed before any
 * connection settings are loaded. Properties marked XmlIgnore are computed on each read and are
 * never read from or written to the file.
 */
using Common.Utility;
using log4net;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Common
{
    [XmlRoot(ElementName = "Resources")]
    public class Resources
    {
        #region properties

        [XmlElement("ClientName")]
        public string ClientName { get; set; }

        [XmlElement("ShortDefaultProductFolder")]
        public string ShortDefaultProductFolder { get; set; }

        [XmlElement("AppName")]
        public string AppName { get; set; }

        [XmlElement("LogFileName")]
        public string LogFileName { get; set; }

        [XmlElement("ProductName")]
        public string ProductName { get; set; }

        [XmlElement("LinkToDms")]
        public string LinkToDms { get; set; }

        [XmlElement("CopyRight")]
        public string CopyRight { get; set; }

        [XmlElement("SupportLink")]
        public string SupportLink { get; set; }

        /// <summary>
        /// XmlSerializer reads this from an xs:boolean value, such as true, false, 1 or 0. A
        /// missing element leaves it false.
        /// </summary>
        [XmlElement("ClientVisible")]
        public bool ClientVisible { get; set; }
         
        [XmlElement("SearchLink")]
        public string SearchLink { get; set; }

        [XmlElement("NewSearchLink")]
        public string NewSearchLink { get; set; }

        [XmlElement("ClientWebsite")]
        public string ClientWebsite { get; set; }

        [XmlElement("InfoBorderColor")]
        public string InfoBorderColor { get; set; }

        [XmlElement("MainHeaderColor")]
        public string MainHeaderColor { get; set; }

        [XmlElement("MainHeaderFontColor")]
        public string MainHeaderFontColor { get; set; }

        [XmlElement("AppBackgroundColor")]
        public string AppBackgroundColor { get; set; }

        [XmlElement("MainButtonDefaultColor")]
        public string MainButtonDefaultColor { get; set; }

        [XmlElement("MainButtonMouseOverColor")]
        public string MainButtonMouseOverColor { get; set; }

        [XmlElement("MainButtonMousePressedColor")]
        public string MainButtonMousePressedColor { get; set; }

        [XmlElement("MainButtonDefaultBorderColor")]
        public string MainButtonDefaultBorderColor { get; set; }

        [XmlElement("MainButtonMouseOverBorderColor")]
        public string MainButtonMouseOverBorderColor { get; set; }

        /// <summary>
        /// This property has no XmlElement attribute, but XmlSerializer still maps a public
        /// property to an element with the property's own name.
        /// </summary>
        public string TabItemTextColor { get; set; }

        [XmlElement("MainButtonTextColor")]
        public string MainButtonTextColor { get; set; }

        [XmlElement("AppForegroundColor")]
        public string AppForegroundColor { get; set; }

        [XmlElement("SplashScreenLoadingColor")]
        public string SplashScreenLoadingColor { get; set; }

        [XmlElement("TabContentBackground")]
        public string TabContentBackground { get; set; }

        [XmlElement("SelectedTabBackground")]
        public string SelectedTabBackground { get; set; }

        [XmlElement("UnselectedTabBackground")]
        public string UnselectedTabBackground { get; set; }

        [XmlElement("TabHeaderBorderColor")]
        public string TabHeaderBorderColor { get; set; }

        [XmlIgnore]
        public string AppTitle => $"{ProductName}";

        /// <summary>
        /// Keeps a leading and a trailing backslash so it can be joined with other parts without
        /// separators. For example, ClientName "ClientA" and ShortDefaultProductFolder "Prod" give
        /// "\ClientA\Prod\", and ConfigurationUserPath then gives "\ClientA\Prod\Configuration\".
        /// </summary>
        [XmlIgnore]
        public string UserAppFolder => $"\\{ClientName}\\{ShortDefaultProductFolder}\\";

        [XmlIgnore]
        public string ConfigurationUserPath => $"{UserAppFolder}Configuration\\";

        /// <summary>
        /// Null until Load succeeds. Every path property is an instance member, so callers reach
        /// them through this shared instance.
        /// </summary>
        [XmlIgnore]
        public static Resources Config { get; set; }

        /// <summary>
        /// Constants.AppdataPath + "\ClientA\Prod\Configuration\" + Constants.ConnectionFileName.
        /// SearchConfiguration loads from and saves to this path.
        /// </summary>
        [XmlIgnore]
        public string ConfigFile => Constants.AppdataPath + ConfigurationUserPath + Constants.ConnectionFileName;

        [XmlIgnore]
        public string ResourcesFile => Constants.AppdataPath + ConfigurationUserPath + Constants.ResourcesFileName;

        [XmlIgnore]
        public string LogUserPath => $"{UserAppFolder}Log\\";

        [XmlIgnore]
        public string LogFullPath
        {
            get { return Constants.AppdataPath + LogUserPath + LogFileName; }
        }

        #endregion properties

        
        /// <summary>
        /// Returns true only when the file exists and deserializes. A missing file returns false
        /// without logging. A parse error is logged at debug level and returns false. In both
        /// failure cases Config keeps its previous value, because it is assigned only after
        /// ObjectXMLSerializer.Load returns.
        /// </summary>
        public static bool Load(string filePath = null)
        {
            bool loaded = false;
            // A null filePath reads Constants.ResourcesFileName relative to the current working
            // directory. Otherwise the name is appended after a backslash, so "C:\App" becomes
            // "C:\App\" followed by the file name.
            var fileToReade = filePath == null ? Constants.ResourcesFileName : filePath + "\\" + Constants.ResourcesFileName;
            try
            {
                if (File.Exists(fileToReade))
                {
                    Config = ObjectXMLSerializer<Resources>.Load(fileToReade);
                    loaded = true;
                }
            }
            catch (Exception ex)
            {
                LogFileManager.Debug("Resources not loaded", typeof(Resources), ex);
            }
            return loaded;
        }
    }
}
