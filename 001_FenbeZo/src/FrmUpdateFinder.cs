/*
 * Draws the state of an IUpdateFinder and redraws all of it on every PropertyChanged, whatever
 * property changed. The constructor draws once so the dialog is filled before any event arrives.
 * The auto-check box is seeded from SRS1SplinePrefs, but the prefs object is not kept: changes
 * leave only through AutoCheckForUpdatesChanged. The finder handler is removed when the form
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenbeZo
{
    /// <summary>
    /// Shows an update check as it runs and its result.
    /// </summary>
    public partial class FrmUpdateFinder : Form
    {
        private readonly IUpdateFinder _finder;

        public event NotifyOnUpdateChangedEventHandler AutoCheckForUpdatesChanged;

        public FrmUpdateFinder(IUpdateFinder finder, SRS1SplinePrefs prefs)
        {
            InitializeComponent();
            _finder = finder;
            chkAutoCheck.Checked = prefs.AutoCheckForUpdates;
            // Subscribed after Checked is seeded, so loading the stored preference does not raise
            // AutoCheckForUpdatesChanged.
            chkAutoCheck.CheckedChanged += chkAutoCheck_CheckedChanged;
            _finder.PropertyChanged += finder_PropertyChanged;
            FormClosed += (s, e) => _finder.PropertyChanged -= finder_PropertyChanged;
            ShowResult();
        }

        private void finder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ShowResult();
        }

        private void ShowResult()
        {
            // Written in every state, so the version lines show whatever VerCur and VerLatest hold
            // even while the check is still running.
            lblVersions.Text = "Current version: " + _finder.VerCur + "\r\nLatest version: " + _finder.VerLatest;
            // Any status other than the two completed ones counts as still checking. On error the
            // description and the link are left untouched, so the link stays hidden unless an
            // earlier CompletedOk showed it.
            if (_finder.Status == UpdateFindStatus.CompletedOk)
            {
                lblStatus.Text = _finder.NewerVersionFound ? "A newer version is available." : "You have the latest version.";
                txtDescription.Text = _finder.LatestVerDesc;
                lnkDownload.Text = _finder.DownloadUrl;
                lnkDownload.Visible = true;
            }
            else if (_finder.Status == UpdateFindStatus.CompletedWithError)
            {
                lblStatus.Text = "The update check failed: " + _finder.ErrMsg;
            }
            else
            {
                lblStatus.Text = "Checking for updates...";
            }
        }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Ribbon1.GotoWebsite(_finder.DownloadUrl, "Download the latest version at:\r\n\r\n" + _finder.DownloadUrl);
        }

        private void chkAutoCheck_CheckedChanged(object sender, EventArgs e)
        {
            AutoCheckForUpdatesChanged?.Invoke(this, new NotifyOnUpdateChangedEventArgs { NotifyUserAboutUpdates = chkAutoCheck.Checked });
        }
    }
}
