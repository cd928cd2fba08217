using System;
using System.IO;

namespace Utils
{
    public static class Logging
    {
        /// <summary>
        /// Appends a message to the application's log file.
        /// </summary>
        /// <param name="message">The message to be appended.</param>
        public static void Write(string message)
        {
            // Any failure to open or write the log is swallowed, so logging never throws to the
            // caller.
            try
            {
                using (StreamWriter stream = File.AppendText(FileSystem.LogPath))
                {
                    // DateTime.Now is read twice, so date and time could straddle midnight.
                    stream.WriteLine("[" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "] " + message);
                }
            }
            catch
            {
                // Just ignore.
            }
        }

        /// <summary>
        /// A null exception writes nothing.
        /// </summary>
        public static void Write(Exception x)
        {
            if (x != null)
                Logging.Write(x.Message);
        }
    }
}
