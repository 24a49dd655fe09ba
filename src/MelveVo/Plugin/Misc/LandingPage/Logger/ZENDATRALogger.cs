using System;
using System.IO;

namespace MelveVo.Plugin.Misc.LandingPage.Logger
{
    /// <summary>
    /// The plug-in's own log file in the plug-in's folder, one line a call: time, level and message.
    /// </summary>
    public class ZENDATRALogger
    {
        // Requests log at the same time; one writer at a time keeps the lines whole.
        private static readonly object _fileLock = new object();

        public void Log(string level, string message)
        {
            lock (_fileLock)
                File.AppendAllText(PluginLog.LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {message}{Environment.NewLine}");
        }

        public void Debug(string message)
        {
            Log("debug", message);
        }

        public void ClearLogFile()
        {
            lock (_fileLock)
                File.WriteAllText(PluginLog.LogFile, string.Empty);
        }

        public string GetLogFileContent()
        {
            lock (_fileLock)
                return File.Exists(PluginLog.LogFile) ? File.ReadAllText(PluginLog.LogFile) : string.Empty;
        }
    }
}
