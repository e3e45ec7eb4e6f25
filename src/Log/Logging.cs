/*
 * Writes timestamped, level-tagged lines to MusicVids.log in MediaPortal's log folder through one
 * shared instance from getLogger. Each Append call, under one lock, opens the file for appending,
 * writes a line and closes it, so no file handle stays open between calls.
 */
using System;
using System.IO;

namespace MPMusicVids.Log
{
    public class Logging
    {
        public enum LogLevel { Info = 0, Warning = 1, Exception = 2 };

        private static Logging instance = null;
        /// <summary>
        /// Guards both instance creation and every write, so only one thread at a time opens,
        /// writes and closes the file.
        /// </summary>
        private static readonly object padlock = new object();

        StreamWriter writer;
        bool _init = false;

        private string prePend = "";

        private Logging() { }

        public static Logging getLogger()
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new Logging();
                }
                return instance;
            }
        }

        /***********************************************
         *  This method must only be run by the Append method
         *  because that how you synchronise access to it.
         * **********************************************/
        private void init()
        {
            string log = MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Log, "MusicVids.log");

            writer = new StreamWriter(log, true);
            _init = true;
        }

        /***********************************************
         * Public method to write to log.
         * ********************************************/
        public void Append(string logText)
        {
            Append(logText, LogLevel.Info);
        }
        public void Append(string logText, LogLevel logType)
        {
            lock (padlock)
            {

                // Reopens the file on each call because the writer is closed after every write.
                init();

                // Example: a Warning "disk full" at 3:04:05 PM becomes "3:04:05 PM: WARNING: disk
                // full"; the time format follows the current culture.
                prePend = DateTime.Now.ToLongTimeString() + ": ";
                string levelTag = "";

                switch (logType)
                {
                    case (LogLevel.Exception):
                        levelTag = "FATAL ERROR: ";
                        break;
                    case (LogLevel.Warning):
                        levelTag = "WARNING: ";
                        break;
                    case (LogLevel.Info):
                        levelTag = "Info: ";
                        break;
                }

                writer.WriteLine(prePend + levelTag + logText);
                // Closing flushes the line to disk and releases the file.
                writer.Close();
                _init = false;
            }
        }
    }
}
