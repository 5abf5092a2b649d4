using System;
using System.IO;

namespace FenbeZo
{
    /// <summary>
    /// The product's name and where its preference files live.
    /// </summary>
    public static class Global
    {
        public static readonly string AppName = "MINENOR Cubic Spline for Excel";

        /// <summary>
        /// The update-check preferences XML.
        /// </summary>
        public static string PrefsGenFullPath
        {
            get { return Path.Combine(PrefsFolder, "SRS1SplinePrefs.xml"); }
        }

        /// <summary>
        /// The registration XML.
        /// </summary>
        public static string PrefsRegFullPath
        {
            get { return Path.Combine(PrefsFolder, "SRS1CSRegInfo.xml"); }
        }

        /// <summary>
        /// The FenbeZo folder under the user's application-data folder, created when missing.
        /// </summary>
        private static string PrefsFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FenbeZo")).FullName; }
        }
    }
}
