/*
 * Runs the add-in assembly inside the ExcelStandIn host the way the spreadsheet would. It finds
 * ribbon controls by their label, clicks them, and answers the dialogs those clicks open through
 * Ui.Handle. Each test gets its own temporary folder, set as XDG_CONFIG_HOME, which mono uses as
 * the base of the per-user application data folder. The same folder holds a latest-version XML
 * file that FENBEZO_UPDATE_URL points to, so update checks read a local file. Handlers are
 * registered before the start or click that shows their form, because they fire on
 * Application.Idle while that form's message loop runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ExcelStandIn;
using Microsoft.Office.Tools.Ribbon;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FenbeZo.Tests
{
    /// <summary>
    /// The add-in started by the spreadsheet stand-in, its ribbon clicked as a user would.
    /// </summary>
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// A fresh random folder per test: xUnit builds a new instance of the class for each test,
        /// so no test sees another's stored files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public AddInTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            PublishLatest("3.0.0.0");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private void PublishLatest(string version)
        {
            string file = Path.Combine(_dir, "latest.xml");
            File.WriteAllText(file, "<LatestVersion><Version>" + version + "</Version><Description>New things</Description></LatestVersion>");
            Environment.SetEnvironmentVariable("FENBEZO_UPDATE_URL", new Uri(file).AbsoluteUri);
        }

        private static Host Start(params Excel.Worksheet[] sheets)
        {
            // Starts the host on the add-in's assembly with a workbook of the given sheets, or of
            // one sheet made from empty text when none are given, so the workbook always has a
            // sheet.
            return new Host(typeof(Ribbon1).Assembly, new Excel.Application(new Excel.Workbook(sheets.Length > 0 ? sheets : new[] { new Excel.Worksheet("") })));
        }

        private static RibbonControl Control(Host host, string label)
        {
            // Searches every control of every group, tab and ribbon; Single throws when no control
            // or more than one has the label, so the labels used here must be unique.
            return host.Ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups).SelectMany(g => g.Items).Single(c => c.Label == label);
        }

        [Fact]
        public void RibbonStart_ShowsPrefs_AndCheckBoxWritesThem()
        {
            // A successful check just now, with automatic checks off, so loading starts no update
            // check and the ribbon should show the stored false.
            new SRS1SplinePrefs { AutoCheckForUpdates = false, LastSuccessfulUpdateCheckTime = DateTime.Now }.WriteToDisk();
            Host host = Start();
            Assert.IsType<Ribbon1>(Assert.Single(host.Ribbons));
            host.LoadRibbons();
            var check = (RibbonCheckBox)Control(host, "Automatically check for updates");
            Assert.False(check.Checked);

            // Checked is set before the click because a click in the stub host doesn't toggle it;
            // the add-in is expected to save the box's state from its Click handler.
            check.Checked = true;
            check.PerformClick();
            Assert.True(SRS1SplinePrefs.GetSRS1SplinePrefs().AutoCheckForUpdates);
        }

        [Fact]
        public void Load_WithNoRecentCheck_NotifiesOfNewerVersion_ShowsDetails_AndSavesTheirOptions()
        {
            PublishLatest("3.1.0.0");
            string details = null;
            bool? notifySaved = null;
            FrmUpdateNotification notification = null;
            // The notification's notify box is cleared and See Details pressed, which is expected
            // to open the update finder while the notification is still up.
            Ui.Handle<FrmUpdateNotification>(f =>
            {
                notification = f;
                ((CheckBox)f.Controls["chkNotify"]).Checked = false;
                ((Button)f.Controls["btnSeeDetails"]).PerformClick();
            });
            Ui.Handle<FrmUpdateFinder>(f =>
            {
                // Read as the finder opens, this shows whether clearing the notify box was already
                // saved to disk.
                notifySaved = SRS1SplinePrefs.GetSRS1SplinePrefs().AutoCheckForUpdates;
                ((CheckBox)f.Controls["chkAutoCheck"]).Checked = true;
                details = f.Controls["lblStatus"].Text + f.Controls["lblVersions"].Text + f.Controls["txtDescription"].Text;
            });
            Start().LoadRibbons();
            // The check runs in the background and the notification appears later, so the UI
            // thread's messages are pumped until it has been shown and closed.
            Ui.WaitFor(() => notification != null && notification.IsDisposed);
            // The three texts joined: the status sentence, the two version lines separated by CR
            // LF, and the file's description.
            Assert.Equal("A newer version is available.Current version: 3.0.0.0\r\nLatest version: 3.1.0.0New things", details);
            // Clearing chkNotify turned automatic checks off before the finder opened; ticking
            // chkAutoCheck there turned them back on, and the found update marks a check as once
            // done successfully.
            Assert.False(notifySaved);
            Assert.True(SRS1SplinePrefs.GetSRS1SplinePrefs().CheckEverDoneSuccessfully);
            Assert.True(SRS1SplinePrefs.GetSRS1SplinePrefs().AutoCheckForUpdates);
        }

        [Theory]
        [InlineData(-1.0, 0.0, false)]
        [InlineData(-8.0, -0.5, false)]
        [InlineData(-8.0, -2.0, true)]
        public void Load_ChecksOnlyWithoutRecentSuccessOrAttempt(double successDays, double attemptDays, bool checks)
        {
            // Rows: a success 1 day ago with no attempt gives no check; a success 8 days ago with
            // an attempt half a day ago gives none; the same with an attempt 2 days ago gives a
            // check.
            var prefs = new SRS1SplinePrefs { LastSuccessfulUpdateCheckTime = DateTime.Now.AddDays(successDays) };
            // Zero stands for no attempt recorded, so the property keeps its default.
            if (attemptDays != 0.0)
                prefs.LastAttemptedUpdateCheckTime = DateTime.Now.AddDays(attemptDays);
            prefs.WriteToDisk();
            Host host = Start();
            host.LoadRibbons();
            // Whether the ribbon began a check is read from its private _update field: non-null
            // after load means a check was started.
            Assert.Equal(checks, typeof(Ribbon1).GetField("_update", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Ribbons[0]) != null);
            if (checks)
                Ui.WaitFor(() => SRS1SplinePrefs.GetSRS1SplinePrefs().LastSuccessfulUpdateCheckTime > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void CheckNowButton_ShowsError_AndItsAutoCheckOptionFollowsToPrefsAndRibbon()
        {
            // A fresh success keeps load from checking, so only the button starts a check; the URL
            // names a file that doesn't exist, so that check fails.
            new SRS1SplinePrefs { LastSuccessfulUpdateCheckTime = DateTime.Now }.WriteToDisk();
            Environment.SetEnvironmentVariable("FENBEZO_UPDATE_URL", new Uri(Path.Combine(_dir, "missing.xml")).AbsoluteUri);
            Host host = Start();
            host.LoadRibbons();
            string status = null;
            Ui.Handle<FrmUpdateFinder>(f =>
            {
                // The finder opens before the check ends, so the handler pumps messages until the
                // status shows the failure.
                Ui.WaitFor(() => f.Controls["lblStatus"].Text.StartsWith("The update check failed"));
                status = f.Controls["lblStatus"].Text;
                ((CheckBox)f.Controls["chkAutoCheck"]).Checked = false;
            });
            Control(host, "Check for Updates Now").PerformClick();

            Assert.NotNull(status);
            SRS1SplinePrefs prefs = SRS1SplinePrefs.GetSRS1SplinePrefs();
            Assert.False(prefs.AutoCheckForUpdates);
            // A failed check records an attempt time but leaves the earlier success time.
            Assert.True(prefs.LastAttemptedUpdateCheckTime > prefs.LastSuccessfulUpdateCheckTime);
            // The ribbon's check box follows the option changed in the dialog.
            Assert.False(((RibbonCheckBox)Control(host, "Automatically check for updates")).Checked);
        }

        [Fact]
        public void HelpButtons_WithoutABrowser_ShowTheirUrl()
        {
            Host host = Start();
            string path = Environment.GetEnvironmentVariable("PATH");
            // PATH points at the test folder so no browser program can be found; finally restores
            // it even when an assertion fails.
            Environment.SetEnvironmentVariable("PATH", _dir);
            try
            {
                foreach (var button in new[] { new[] { "Help and Demos", "cubic-spline/help" }, new[] { "More Curve Fitting", "data-curve-fit" } })
                {
                    string shown = null;
                    // A handler serves one form only, so each button gets its own; it joins the
                    // form's title with every private string field, since the URL may be held in a
                    // field instead of a control.
                    Ui.Handle<Form>(f => shown = f.Text + string.Concat(f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(fi => fi.GetValue(f)).OfType<string>()));
                    Control(host, button[0]).PerformClick();
                    Assert.StartsWith(Global.AppName, shown);
                    Assert.Contains("https://www.curvefit-tools.example/" + button[1], shown);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void AboutButton_ShowsProductAndVersion()
        {
            string shown = null;
            Ui.Handle<FrmAbout>(f => shown = f.Controls["lblProduct"].Text + ", " + f.Controls["lblVersion"].Text);
            Control(Start(), "About").PerformClick();
            Assert.Equal(Global.AppName + ", Version 3.0.0.0", shown);
        }

        [Fact]
        public void FeedbackButton_ShowsHowToReachTheMaker()
        {
            string shown = null;
            Ui.Handle<FrmContact>(f => shown = f.Controls["lnkEmail"].Text);
            Control(Start(), "Feedback").PerformClick();
            Assert.Equal("feedback@curvefit-tools.example", shown);
        }

        [Fact]
        public void Registration_SavesEdits_AndReopensWithThem()
        {
            Host host = Start();
            bool? enabledBeforeEdit = null;
            Ui.Handle<FrmRegistration>(f =>
            {
                // Read as the form opens, before any edit: Save is expected to start disabled.
                enabledBeforeEdit = f.Controls["btnSave"].Enabled;
                f.Controls["txtName"].Text = "Ada";
                f.Controls["txtEmail"].Text = "ada@example.org";
                ((CheckBox)f.Controls["chkEmailExcelTips"]).Checked = false;
                ((Button)f.Controls["btnSave"]).PerformClick();
            });
            Control(host, "Registration").PerformClick();

            Assert.False(enabledBeforeEdit);
            SRS1CSRegInfo saved = new SRS1CSRegInfo().GetSavedRegInfoFromXmlFile();
            // EmailProductInfo, untouched in the dialog, is expected to stay true, while
            // EmailExcelTips follows the cleared box.
            Assert.Equal(new object[] { "Ada", "ada@example.org", true, false }, new object[] { saved.Name, saved.Email, saved.EmailProductInfo, saved.EmailExcelTips });

            string shown = null;
            // Opening the dialog a second time reads the saved record back.
            Ui.Handle<FrmRegistration>(f => shown = f.Controls["txtName"].Text + " " + f.Controls["txtEmail"].Text);
            Control(host, "Registration").PerformClick();
            Assert.Equal("Ada ada@example.org", shown);
        }

        [Fact]
        public void Registration_SaveIsEnabledOnlyWhileTheRecordDiffers()
        {
            var reg = new SRS1CSRegInfo { Email = "ada@example.org" };
            // Makes the current values the baseline that Save's state is compared against.
            reg.ResetIsDirty();
            using (var frm = new FrmRegistration(reg))
            {
                Control save = frm.Controls["btnSave"];
                Assert.False(save.Enabled);
                // An email differing only in case still counts as unchanged; Save's state follows
                // each property set on the record with no action on the form.
                reg.Email = "ADA@Example.org";
                Assert.False(save.Enabled);
                reg.Company = "Analytical";
                Assert.True(save.Enabled);
                // Setting Company back to empty, with no company in the baseline, counts as
                // unchanged again.
                reg.Company = "";
                Assert.False(save.Enabled);
            }
        }

        [Fact]
        public void RefreshRepair_RewritesEarlierClassNamesInEverySheet_AndRecalculates()
        {
            // Rows split on newlines and cells on tabs: A1=1, B1=2, A2=2, B2=4, and C2 holds a
            // formula with an earlier class prefix, written in lower case on sheet2.
            var sheet1 = new Excel.Worksheet("1\t2\n2\t4\t=FenbeZo.Functions25.Linear_Interp(A1:A2,B1:B2,1.5)");
            var sheet2 = new Excel.Worksheet("1\t2\n2\t4\t=fenbezo.functions.Linear_Interp(A1:A2,B1:B2,1.25)");
            Host host = Start(sheet1, sheet2);
            // Before the repair the prefixed name isn't known, so the cell shows #NAME?.
            Assert.Equal("#NAME?", sheet1.Cells[2, 3].Value2);

            Control(host, "Refresh / Repair Workbook").PerformClick();
            // The prefix is stripped; interpolating between (1,2) and (2,4) gives 3.0 at 1.5 and
            // 2.5 at 1.25, which shows the lower-case prefix is rewritten too and both sheets are
            // recalculated.
            Assert.Equal("=Linear_Interp(A1:A2,B1:B2,1.5)", sheet1.Cells[2, 3].Formula);
            Assert.Equal(3.0, sheet1.Cells[2, 3].Value2);
            Assert.Equal(2.5, sheet2.Cells[2, 3].Value2);
        }
    }
}
