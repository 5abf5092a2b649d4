/*
 * Keeps the update-check preferences (last attempted check time, last successful check time and
 * the auto-check flag) and moves them to and from a small XML file. GetSRS1SplinePrefs is the
 * entry point: it asks GetPrefsFromXmlFile to parse the file at Global.PrefsGenFullPath and falls
 * back to a default instance when that yields nothing. The property setters set IsDirty only when
 * a value really changes. WriteToDisk uses that flag to skip needless saves, and loading clears it
 * after filling the properties.
 */
using System;
using System.Linq;
using System.Windows;
using System.Data;

using System.Xml.Linq;
using Tools = Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace FenbeZo
{
    public class SRS1SplinePrefs
    {
        // ====================================================================
        // Special Properties regarding Persistence of Prefs
        // ====================================================================

        /// <summary>
        /// Returns an instance of SRS1SplinePrefs that has data copied from the persistence store.  Amongst 
        /// other things, this function does the following things:
        /// 1)  Looks for an existing XML repository at Global.PrefsGenFullPath to retrieve prefs from, and uses it if it is found.
        ///     (A file that is not a valid XML format is ignored)
        /// 2)  Returns an object of type SRS1SplinePrefs that is populated with prefs and default values as needed.
        /// </summary>
        // ----------------------------------------------------------
        public static SRS1SplinePrefs GetSRS1SplinePrefs(string filename = "")
        {
            SRS1SplinePrefs fPrefs = null;
            
            // A blank global path skips the file entirely, so the caller gets defaults.
            if (!string.IsNullOrWhiteSpace(Global.PrefsGenFullPath))
                fPrefs = GetPrefsFromXmlFile(Global.PrefsGenFullPath);

            // Null covers a blank path, a missing file or unparsable XML; the new instance has
            // auto-check on and no check times.
            if (fPrefs == null)
                fPrefs = new SRS1SplinePrefs();

            return fPrefs;
        }

        // ----------------------------------------------------------
        private static SRS1SplinePrefs GetPrefsFromXmlFile(string fn)
        {
            if (String.IsNullOrWhiteSpace(fn) || !System.IO.File.Exists(fn))
                return null;

            XDocument doc = null;
            // Any read or parse failure is swallowed here, leaving doc null so the method returns
            // null.
            try
            {
                doc = XDocument.Parse(System.IO.File.ReadAllText(fn));
            }
            catch { }

            if (doc == null)
                return null;

            // Create Object to return. then iterate through all the elements based on the specific
            // elements we are searching for...
            SRS1SplinePrefs newPrefs = new SRS1SplinePrefs();
            try
            {
                // Elements() returns a sequence rather than null, so every root passes the filter.
                // If a root lacks this child, reading Value throws and the catch leaves the
                // property unset. With several roots, the last parsed value wins.
                var qResult = doc.Descendants(_CRoot).Where(lv1 => (lv1.Elements(_CLastUpdateCheckTimeAttempt) != null)).Select(lv1 => new { lastTimeChecked = lv1.Element(_CLastUpdateCheckTimeAttempt) });
                foreach (var selectedElem in qResult)
                {
                    DateTime newDT;
                    if (DateTime.TryParse(selectedElem.lastTimeChecked.Value, out newDT))
                        newPrefs.LastAttemptedUpdateCheckTime = newDT;
                }
            }
            catch { }
            try
            {
                // This runs after the attempted time is read, because the successful setter can
                // raise it. For example, attempted 10:00 then successful 11:00 leaves the
                // attempted time at 11:00.
                var qResult = doc.Descendants(_CRoot).Where(lv1 => (lv1.Elements(_CLastUpdateCheckTimeSuccessful) != null)).Select(lv1 => new { lastTimeCheckedOK = lv1.Element(_CLastUpdateCheckTimeSuccessful) });
                foreach (var selectedElem in qResult)
                {
                    DateTime newDT;
                    if (DateTime.TryParse(selectedElem.lastTimeCheckedOK.Value, out newDT))
                        newPrefs.LastSuccessfulUpdateCheckTime = newDT;
                }
            }
            catch { }
            try
            {
                var qResult = doc.Descendants(_CRoot).Where(lv2 => (lv2.Elements(_CAutoCheck) != null)).Select(lv2 => new { isAutoCheck = lv2.Element(_CAutoCheck) });
                foreach (var selectedElem in qResult)
                {
                    // The explicit bool conversion of XElement throws on text that is not a
                    // boolean; the catch then keeps the default of true.
                    newPrefs.AutoCheckForUpdates = (bool)selectedElem.isAutoCheck;
                }
            }
            catch { }

            // The setters above marked the object dirty while loading; clearing the flag stops
            // freshly loaded prefs from being rewritten unchanged.
            newPrefs.IsDirty = false;
            return newPrefs;

        }

        public bool WriteToDisk(string fn = "", bool forceWrite = false)
        {
            // Unchanged prefs count as saved, so true is returned without touching the file.
            if (!forceWrite && !this.IsDirty)
                return true;

            if (String.IsNullOrWhiteSpace(fn))
                fn = Global.PrefsGenFullPath;
            if (String.IsNullOrWhiteSpace(fn))
                return false;

            XElement root = new XElement(_CRoot);
            root.Add(new XElement(_CAutoCheck, this.AutoCheckForUpdates.ToString()));
            // MinValue stands for never set, so the element is left out; reloading then leaves the
            // field null and CheckEverDone false.
            if (LastAttemptedUpdateCheckTime != DateTime.MinValue)
                root.Add(new XElement(_CLastUpdateCheckTimeAttempt, LastAttemptedUpdateCheckTime));
            if (LastSuccessfulUpdateCheckTime != DateTime.MinValue)
                root.Add(new XElement(_CLastUpdateCheckTimeSuccessful, LastSuccessfulUpdateCheckTime));

            XDocument savedDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null), new object[] { root });
            try
            {
                savedDoc.Save(fn);
            }
            catch
            {
                // IsDirty stays true on failure, so a later call will try the save again.
                return false;
            }
            this.IsDirty = false;
            return true;
        }

        // ====================================================================
        // Properties regarding Update Check for New Release
        // ====================================================================
        public DateTime LastAttemptedUpdateCheckTime
        {
            get { return (_lastAttemptedUpdateCheckTime.HasValue) ? _lastAttemptedUpdateCheckTime.Value : DateTime.MinValue; }
            set
            {
                // Only a real change marks the prefs dirty, and any value is accepted, including
                // an earlier time.
                if ((!_lastAttemptedUpdateCheckTime.HasValue) || (_lastAttemptedUpdateCheckTime.Value != value))
                {
                    _lastAttemptedUpdateCheckTime = value;
                    IsDirty = true;
                }
            }
        }
        /// <summary>
        /// This tells an unset time apart from one that reads as MinValue.
        /// </summary>
        public bool CheckEverDone { get { return _lastAttemptedUpdateCheckTime.HasValue; } }
        public bool CheckEverDoneSuccessfully { get { return _lastSuccessfulUpdateCheckTime.HasValue; } }
        public DateTime LastSuccessfulUpdateCheckTime
        {
            get { return (_lastSuccessfulUpdateCheckTime.HasValue) ? _lastSuccessfulUpdateCheckTime.Value : DateTime.MinValue; }
            set
            {
                // The successful time only moves forward. With 11:00 stored, setting 10:00 or
                // 11:00 changes nothing, while 12:00 is taken.
                if ((!_lastSuccessfulUpdateCheckTime.HasValue) 
                    || (_lastSuccessfulUpdateCheckTime.Value < value))
                {
                    // This keeps the attempted time at or after the successful time, without
                    // marking dirty on its own.
                    if ((!_lastAttemptedUpdateCheckTime.HasValue) || (_lastAttemptedUpdateCheckTime.Value < value))
                        _lastAttemptedUpdateCheckTime = value;
                    _lastSuccessfulUpdateCheckTime = value;
                    IsDirty = true;
                }
            }
        }
        public bool AutoCheckForUpdates
        {
            get { return _autoCheckForUpdates; }
            set
            {
                if (_autoCheckForUpdates != value)
                {
                    _autoCheckForUpdates = value;
                    IsDirty = true;
                }
            }
        }

        // ====================================================================
        // Other Public Properties
        // ====================================================================
        public static bool SuppressWrite { get; set; }
        public bool IsDirty { get { return _isDirty; } set { _isDirty = value ; } }

        // ====================================================================
        // Private Member Variables
        // ====================================================================
        private DateTime? _lastAttemptedUpdateCheckTime = null;
        private DateTime? _lastSuccessfulUpdateCheckTime = null;
        /// <summary>
        /// Auto-check is on by default when no file supplies a value.
        /// </summary>
        private bool _autoCheckForUpdates = true;
        private bool _isDirty = false;

        /// <summary>
        /// These element names are shared by reading and writing; renaming one stops existing files
        /// from loading that value.
        /// </summary>
        private static readonly string _CRoot = "SRS1SplinePrefs";
        private static readonly string _CLastUpdateCheckTimeAttempt = "LastUpdateCheckAttempt";
        private static readonly string _CLastUpdateCheckTimeSuccessful = "LastUpdateCheckSuccessful";
        private static readonly string _CAutoCheck = "AutoCheckForUpdates";
    }
}
