using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    ///     Constants shared by the library and the program.
    /// </summary>
    public static class Constants
    {
        #region Files

        /// <summary>
        ///     The user's roaming application-data folder
        /// </summary>
        public static readonly string AppdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public const string ResourcesFileName = "Resources.xml";

        /// <summary>
        ///     The user's connection settings
        /// </summary>
        public const string ConnectionFileName = "Connection.xml";

        /// <summary>
        ///     The translations file, beside the exe
        /// </summary>
        public const string I18NFile = "I18n.xml";

        #endregion Files

        #region Connection

        public const string DefaultHttpDmsPort = "80";

        public const string DefaultHttpsDmsPort = "443";

        public const string DefaultModifiers = "Control";

        public const Keys DefaultKeyCode = Keys.Space;

        /// <summary>
        ///     Entropy added to the stored secrets, which DPAPI encrypts with the current Windows user's key
        /// </summary>
        public const string Key = "L4nd4T1a-0p3nB33-S34rch";

        public const int NoProxy = 0;

        public const int AutomaticProxy = 1;

        public const int ManualProxy = 2;

        #endregion Connection

        #region I18n

        /// <summary>
        ///     I18n key prefix of the web errors
        /// </summary>
        public const string WebException = "LandaTia.WebException";

        /// <summary>
        ///     I18n key prefix of the other errors
        /// </summary>
        public const string Exception = "LandaTia.Exception";

        public const string FrAcronym = "FR-FR";
        public const string EnAcronym = "EN-US";
        public const string DeAcronym = "DE-DE";
        public const string ItAcronym = "IT-IT";
        public const string EsAcronym = "ES-ES";
        public const string PtAcronym = "PT-PT";
        public const string ChsAcronym = "ZH-CN";
        public const string ChtAcronym = "ZH-TW";
        public const string NlAcronym = "NL-NL";

        #endregion I18n
    }
}
