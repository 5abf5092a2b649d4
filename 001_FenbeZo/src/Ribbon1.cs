/*
 * Ribbon handlers for an Excel add-in. They load saved preferences when the ribbon loads, run an
 * automatic update check no more often than two day intervals allow, open help pages and the
 * about, contact and registration dialogs, and rewrite old class-qualified function names in the
 * active workbook's formulas. Every handler shares the preferences object read in Ribbon1_Load,
 * and each change to it is written straight to disk. Update checks end in one of two completion
 * handlers. These stamp the last successful or last attempted check time, which the next load
 * reads to decide whether to check again.
 */
using System;
using System.Collections.Generic;

namespace FenbeZo
{
    public partial class Ribbon1 : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        #region Local Variables
        /// <summary>
        /// True only while Ribbon1_Load copies the saved auto-check setting into the checkbox;
        /// chkAutoCheckUpdates_Click returns early while it is set.
        /// </summary>
        private bool _isLoadingPrefs = false;
        /// <summary>
        /// Loaded in Ribbon1_Load; every later handler reads or writes it and assumes it is already
        /// set.
        /// </summary>
        private SRS1SplinePrefs _prefs = null;
        /// <summary>
        /// Kept as a field so OnFinishedAutomaticCheckForUpdates can read the status, result and
        /// download URL of the check started at load, and can pass the same finder to the details
        /// form.
        /// </summary>
        private UpdateFinder _update = null;

        /// <summary>
        /// Day counts compared in Ribbon1_Load with the saved times of the last successful check
        /// and the last attempted check.
        /// </summary>
        private readonly int _daysSuccessfulUpdateCheckInterval = 7;
        private readonly int _daysAnyUpdateCheckInterval = 1;
        // FENBEZO_UPDATE_URL points the check at another copy of the latest-version XML.
        private readonly string LatestXmlUrl = Environment.GetEnvironmentVariable("FENBEZO_UPDATE_URL") ?? "https://www.curvefit-tools.example/cubic-spline/latest.xml";
        private readonly string ProductWebPage = "https://www.curvefit-tools.example/cubic-spline";
        private readonly string WebsiteCS = "https://www.curvefit-tools.example/cubic-spline/help";
        private readonly string WebsiteDCFCA = "https://www.curvefit-tools.example/data-curve-fit";

        #endregion

        #region Ribbon UI Event Functions
        private void Ribbon1_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            //  load and check the update preferences
            _isLoadingPrefs = true;
            _prefs = SRS1SplinePrefs.GetSRS1SplinePrefs("");
            chkAutoCheckUpdates.Checked = _prefs.AutoCheckForUpdates;
            _isLoadingPrefs = false;

            //  check for updates? Only check if we haven't checked in at least the specified number of days AND
            //  we haven't attempted an update in the specified number of days.
            bool checkUpdate = false;
            // DateTime.MinValue marks a check that never happened and leaves the flag false. For
            // example, a last success 3 days ago gives 3 < 7, so checkUpdate is true and no check
            // runs; at 8 days it is false.
            if (_prefs.LastSuccessfulUpdateCheckTime != DateTime.MinValue)
                checkUpdate = (DateTime.Now.Subtract(_prefs.LastSuccessfulUpdateCheckTime).TotalDays) < _daysSuccessfulUpdateCheckInterval;

            bool checkAttempt = false;
            // A failed attempt 0.5 days ago gives 0.5 < 1, which also blocks the check even when
            // the last success is older than 7 days.
            if (_prefs.LastAttemptedUpdateCheckTime != DateTime.MinValue)
                checkAttempt = DateTime.Now.Subtract(_prefs.LastAttemptedUpdateCheckTime).TotalDays < _daysAnyUpdateCheckInterval;

            // The check runs only when neither a recent success nor a recent attempt is recorded;
            // the completion handler then stamps whichever time applies.
            if (!checkUpdate && !checkAttempt)
            {
                // The running add-in's assembly version is passed to the finder together with the
                // latest-version XML URL and the product page.
                _update = new UpdateFinder(Global.AppName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version, LatestXmlUrl, ProductWebPage);
                _update.FinishedCheckForUpdates += OnFinishedAutomaticCheckForUpdates;
                _update.CheckForUpdateNow();
            }
        }

        private void btnHelpAndDemos_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // This text is shown only if the page cannot be opened, and it names the URL so the
            // user can visit it by hand.
            string errMsg = "For help, and demos showing how to use MINENOR Cubic Spline for Excel, visit our website at:\r\n\r\n";
            errMsg += WebsiteCS;
            GotoWebsite(WebsiteCS, errMsg);
        }

        private void btnMoreCurveFitting_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            string errMsg = "For more curve fitting and data analysis functions, visit:\r\n\r\n";
            errMsg += WebsiteDCFCA;
            GotoWebsite(WebsiteDCFCA, errMsg);
        }

        private void btnAbout_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // Shown modally; the form is disposed once the dialog closes.
            FrmAbout frm = new FrmAbout();
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// Process.Start hands the URL to the shell to open. Any exception is caught and a message
        /// box is shown instead, and an empty errMsg is replaced with a general product message.
        /// </summary>
        internal static void GotoWebsite(string url, string errMsg="")
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch
            {
                if (errMsg.Length < 1)
                {
                    errMsg = "For product information, help, and to learn about more curve fitting and data analysis options, visit our website at:\r\n\r\n";
                    errMsg += "https://www.curvefit-tools.example";
                }
                System.Windows.Forms.MessageBox.Show(errMsg, Global.AppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        private void toggleUdfs_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            
        }

        private void btnCheckForUpdates_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // One finder is created per click and passed to the form. Its check is started before
            // ShowDialog blocks, and uf_FinishedCheckForUpdates records the outcome in the
            // preferences.
            UpdateFinder uf = new UpdateFinder(Global.AppName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version, LatestXmlUrl, ProductWebPage);
            uf.FinishedCheckForUpdates += uf_FinishedCheckForUpdates;
            FrmUpdateFinder frm = new FrmUpdateFinder(uf, _prefs);
            frm.AutoCheckForUpdatesChanged += frm_AutoCheckForUpdatesChanged;
            uf.CheckForUpdateNow();
            frm.ShowDialog();

            // Handlers are detached after the dialog closes, ignoring any exception, and then the
            // form is disposed.
            try { frm.AutoCheckForUpdatesChanged -= frm_AutoCheckForUpdatesChanged; }
            catch { }
            try { uf.FinishedCheckForUpdates -= uf_FinishedCheckForUpdates; }
            catch { }
            frm.Dispose();
        }

        /// <summary>
        /// Raised by either update form when the user changes the auto-check option; the ribbon
        /// checkbox is updated to match.
        /// </summary>
        private void frm_AutoCheckForUpdatesChanged(object sourceObj, NotifyOnUpdateChangedEventArgs args)
        {
            //  write out changes
            _prefs.AutoCheckForUpdates = args.NotifyUserAboutUpdates;
            chkAutoCheckUpdates.Checked = _prefs.AutoCheckForUpdates;
            // Invalidate makes Office re-query the ribbon's controls, and DoEvents processes
            // pending messages before the write to disk.
            chkAutoCheckUpdates.Parent.RibbonUI.Invalidate();
            System.Windows.Forms.Application.DoEvents();
            _prefs.WriteToDisk("", false);
        }

        /// <summary>
        /// Completion handler for the manual check. A success stamps the successful time and
        /// anything else stamps the attempted time; the next Ribbon1_Load compares these with its
        /// day intervals.
        /// </summary>
        private void uf_FinishedCheckForUpdates(object sender, FinishedUpdateCheckEventArgs e)
        {
            if (e.UpdateCheckCompletedOK)
                _prefs.LastSuccessfulUpdateCheckTime = DateTime.Now;
            else
                _prefs.LastAttemptedUpdateCheckTime = DateTime.Now;

            _prefs.WriteToDisk("", false);
        }

        /// <summary>
        /// Saves the checkbox state as soon as the user clicks it. The _isLoadingPrefs guard keeps
        /// the load from writing back the value it has just read.
        /// </summary>
        private void chkAutoCheckUpdates_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            //  don't bother while the preferences are being loaded
            if (_isLoadingPrefs) return;

            _prefs.AutoCheckForUpdates = chkAutoCheckUpdates.Checked;
            _prefs.WriteToDisk("", false);
        }

        /// <summary>
        /// Completion handler for the check started at load. CompletedOk stamps the successful time
        /// and allows a notice only if a newer version was found, and CompletedWithError stamps the
        /// attempted time. Any other status records nothing and shows nothing.
        /// </summary>
        private void OnFinishedAutomaticCheckForUpdates(object sender, EventArgs e)
        {
            bool canShowNotification = false;
            if (_update != null)
            {
                if (_update.Status == UpdateFindStatus.CompletedOk)
                {
                    _prefs.LastSuccessfulUpdateCheckTime = DateTime.Now;
                    canShowNotification = _update.NewerVersionFound;
                    _prefs.WriteToDisk("", false);
                }
                else
                {
                    if (_update.Status == UpdateFindStatus.CompletedWithError)
                    {
                        _prefs.LastAttemptedUpdateCheckTime = DateTime.Now;
                        _prefs.WriteToDisk("", false);
                    }
                }
            }
            //  Show information to user telling them an update is available?
            if (canShowNotification && _prefs.AutoCheckForUpdates)
            {
                // The notice appears only if the user still has automatic checks on. If they ask
                // for details, FrmUpdateFinder gets the finished _update, so no new check is
                // started here.
                FrmUpdateNotification frmNotifyUpdate = new FrmUpdateNotification(_update.DownloadUrl, true);
                frmNotifyUpdate.NotifyOnUpdateChanged += frmNotifyUpdate_NotifyOnUpdateChanged;
                frmNotifyUpdate.ShowDialog();
                if (frmNotifyUpdate.SeeDetailsUpgrade)
                {
                    FrmUpdateFinder frmUpdateFinder = new FrmUpdateFinder(_update, _prefs);
                    frmUpdateFinder.AutoCheckForUpdatesChanged += frm_AutoCheckForUpdatesChanged;
                    frmUpdateFinder.ShowDialog();
                    frmUpdateFinder.AutoCheckForUpdatesChanged -= frm_AutoCheckForUpdatesChanged;
                    frmUpdateFinder.Dispose();
                }
                frmNotifyUpdate.NotifyOnUpdateChanged -= frmNotifyUpdate_NotifyOnUpdateChanged;
                frmNotifyUpdate.Dispose();
            }
        }

       /// <summary>
       /// Does the same as frm_AutoCheckForUpdatesChanged but without invalidating the ribbon.
       /// </summary>
       private void frmNotifyUpdate_NotifyOnUpdateChanged(object sourceObj, NotifyOnUpdateChangedEventArgs args)
        {
            _prefs.AutoCheckForUpdates = args.NotifyUserAboutUpdates;
            chkAutoCheckUpdates.Checked = _prefs.AutoCheckForUpdates;
            _prefs.WriteToDisk("", false);
        }

        #endregion

        #region Repair functions

        /// <summary>
        /// Formulas that name an earlier version's class, such as
        /// =FenbeZo.Functions25.Cubic_Spline(A1:A5,B1:B5,C1), are rewritten as
        /// =Cubic_Spline(A1:A5,B1:B5,C1) in every sheet; then the workbook is recalculated.
        /// </summary>
        private void RefreshRepairCurrentWb(bool repair)
        {
            Microsoft.Office.Interop.Excel.Application app = Globals.ThisAddIn.Application;
            if (repair)
            {
                foreach (Microsoft.Office.Interop.Excel.Worksheet ws in app.ActiveWorkbook.Worksheets)
                {
                    RepairFunctionsInWs(ws, "FenbeZo.Functions25.", "");
                    RepairFunctionsInWs(ws, "FenbeZo.Functions.", "");
                }
            }

            // CalculateFull runs even when repair is false, so every formula is recalculated, not
            // only those Excel marks dirty.
            app.CalculateFull();
        }

        private void RepairFunctionsInWs(Microsoft.Office.Interop.Excel.Worksheet ws, string oldVal, string newVal)
        {
            if (ws == null) return;
            // Excel's Range.Replace covers every cell of the sheet in one call; with an empty
            // newVal the prefix is simply removed.
            ws.Cells.Replace(oldVal, newVal);

        }

        /// <summary>
        /// Rewrites cell by cell. Starting at A1, it rewrites the current cell when its formula
        /// begins with "=" followed by oldVal, records the cell's address, and then asks Find for
        /// the next cell after it that contains oldVal.
        /// </summary>
        private void RepairFunctionsInWsOrig(Microsoft.Office.Interop.Excel.Worksheet ws, string oldVal, string newVal)
        {
            if (ws == null) return;

            HashSet<string> processedAdr = new HashSet<string>();
            string f = String.Empty;
            Microsoft.Office.Interop.Excel.Range a1 = null;
            Microsoft.Office.Interop.Excel.Range findRng = null;
            bool runAgain = true;
            a1 = ws.Cells[1,1];
            findRng = ws.Cells[1,1];

            do
            {
                int row = findRng.Row;
                int col = findRng.Column;

                Microsoft.Office.Interop.Excel.Range cell = ws.Cells[row, col];

                findRng = null;
                f = (string)cell.Formula;
                if (!string.IsNullOrWhiteSpace(f) && f.StartsWith("="+oldVal))
                {
                    // For example, "=OldFn(A1)" with newVal "NewFn" becomes "=NewFn(A1)"; the rest
                    // of the formula, quoted text included, keeps its case.
                    string newF = f.Replace(oldVal, newVal);
                    Microsoft.Office.Interop.Excel.Range cell2 = ws.Cells[row, col];
                    try
                    {
                        // A cell whose formula can't be set is left as it is, and the search goes
                        // on.
                        cell2.Formula = newF;
                    }
                    catch { }
                }
                // The recorded addresses end the loop. Find wraps around the sheet, so a cell that
                // still contains oldVal but doesn't start with it, such as =1+OldFn(A1), would
                // otherwise be returned again and again.
                processedAdr.Add(ws.Cells[row, col].Address);

                // find the next range
                try
                {
                    // A failed Find leaves findRng null, which ends the loop.
                    findRng = ws.Cells.Find(oldVal, ws.Cells[row, col]);
                }
                catch (Exception) { }

                // Example with matches at B2 and D4: A1 is checked, then Find returns B2, which is
                // rewritten, and then D4. After that no cell contains oldVal, Find returns null
                // and the loop stops.
                runAgain = (findRng != null && !string.IsNullOrWhiteSpace(findRng.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing))
                                           && !string.IsNullOrWhiteSpace(a1.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing))
                                           && !processedAdr.Contains(findRng.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing)));
            } while (runAgain);
        }

        private void btnRefreshRepairWb_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            RefreshRepairCurrentWb(true);
        }

        private void btnFeedback_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            FrmContact frm = new FrmContact();
            frm.ShowDialog();
            frm.Dispose();
        }

        #endregion

        #region Registration

        private void btnRegistration_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // A blank info object is built to read the saved record, and it becomes the record
            // being edited when none is saved. ResetIsDirty clears the changed flag before the
            // form edits it.
            SRS1CSRegInfo blankRegInfo = new SRS1CSRegInfo(null);
            SRS1CSRegInfo regInfo = blankRegInfo.GetSavedRegInfoFromXmlFile();
            if (regInfo == null) regInfo = blankRegInfo;
            regInfo.ResetIsDirty();
            FrmRegistration frmReg = new FrmRegistration(regInfo);
            frmReg.ShowDialog();

            // Saved only when the form reports SavedOK; a failed save is ignored.
            if (frmReg.SavedOK)
            {
                try { regInfo.Save(); }
                catch (Exception) { }
            }
            frmReg.Dispose();
        }

        #endregion

        /// <summary>
        /// Disposes the designer-created components container, then runs the base ribbon cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
