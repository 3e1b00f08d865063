using System;
using log4net;

namespace Common
{
    /// <summary>
    ///     Writes to the log through log4net's logger of the given type.
    /// </summary>
    public static class LogFileManager
    {
        public static void Debug(string message, Type type, Exception ex)
        {
            LogManager.GetLogger(type).Debug(message, ex);
        }

        public static void Info(string message, Type type, Exception ex)
        {
            LogManager.GetLogger(type).Info(message, ex);
        }

        public static void Error(string message, Type type, Exception ex)
        {
            LogManager.GetLogger(type).Error(message, ex);
        }
    }
}
