// Stand-in for the maker's logging library, which cannot be had: timestamped lines on the console.
using System;
using System.Configuration;

namespace CALRIRIX.GeneralFunctionLibrary.Logger
{
    public enum LogLevel
    {
        DEBUG,
        INFO
    }

    public static class Logger
    {
        /// <summary>
        /// The LogLevel appSetting of the program's App.config, INFO when unset or unknown.
        /// </summary>
        private static readonly LogLevel s_level = ReadLevel();

        private static LogLevel ReadLevel()
        {
            LogLevel level;
            return Enum.TryParse(ConfigurationManager.AppSettings["LogLevel"], out level) ? level : LogLevel.INFO;
        }

        /// <summary>
        /// Writes one timestamped line when the level is at or above the configured one.
        /// </summary>
        public static void Log(LogLevel level, string text)
        {
            if (level < s_level) return;
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, level, text);
        }

        public static void LogDebug(string text)
        {
            Log(LogLevel.DEBUG, text);
        }

        public static bool IsDebugEnabled()
        {
            return s_level == LogLevel.DEBUG;
        }
    }
}
