/*
 * Finds the folder that holds the running assembly once, caches it, and builds full paths for the
 * repository, settings, log, help, tips and temp files by joining that folder with fixed file
 * names. Every path property goes through AppFolderPath, so whichever is read first triggers the
 * lookup and later reads reuse the cached string.
 */
using System;
using System.Reflection;
using System.IO;

namespace Utils
{
    public static class FileSystem
    {
        private static string repositoryFile = "repository.csv";
        private static string settingsXmlFile = "settings.xml";
        private static string logFile = "errors.txt";
        private static string helpFile = "help.htm";
        private static string tipsFile = "savingTips.htm";
        private static string tempFile = "temp";
        /// <summary>
        /// Null until AppFolderPath is first read, then holds the resolved folder for the rest of
        /// the process.
        /// </summary>
        private static string appPath = null;

        public static string AppFolderPath
        {
            get
            {
                if (appPath == null)
                {
                    // CodeBase is a URI, so LocalPath turns it into a file-system path and
                    // GetDirectoryName drops the assembly's file name, leaving only its folder.
                    appPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                    string prefix = "file://";

                    // Removes a scheme prefix if one is still left after the URI conversion.
                    if (appPath.StartsWith(prefix))
                    {
                        appPath = appPath.Substring(prefix.Length);
                    }
                }

                return appPath;
            }
        }

        public static string RepositoryPath
        {
            get { return Path.Combine(FileSystem.AppFolderPath, FileSystem.repositoryFile); }
        }

        public static string SettingsPath
        {
            get { return Path.Combine(FileSystem.AppFolderPath, FileSystem.settingsXmlFile); }
        }

        public static string LogPath
        {
            get { return Path.Combine(FileSystem.AppFolderPath, FileSystem.logFile); }
        }

        public static string HelpPath
        {
            get { return Path.Combine(FileSystem.AppFolderPath, FileSystem.helpFile); }
        }

        public static string TipsPath
        {
            get { return Path.Combine(FileSystem.AppFolderPath, FileSystem.tipsFile); }
        }

        public static string TempFilePath
        {
            get { return Path.Combine(AppFolderPath, FileSystem.tempFile); }
        }
    }
}
