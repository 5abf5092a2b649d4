/*
 * Tells the user that a newer version exists, shows the download link, and lets them turn update
 * notices on or off. Checkbox changes go out at once through NotifyOnUpdateChanged. After the
 * dialog closes, SeeDetailsUpgrade tells the caller whether See details was pressed.
 */
using System;
using System.Windows.Forms;

namespace FenbeZo
{
    /// <summary>
    /// Tells the user that a newer version is available.
    /// </summary>
    public partial class FrmUpdateNotification : Form
    {
        public event NotifyOnUpdateChangedEventHandler NotifyOnUpdateChanged;

        public FrmUpdateNotification(string downloadUrl, bool notifyAboutUpdates)
        {
            InitializeComponent();
            lblMessage.Text = "A newer version of " + Global.AppName + " is available.";
            lnkDownload.Text = downloadUrl;
            // This can fire chkNotify_CheckedChanged, but no one can have subscribed to
            // NotifyOnUpdateChanged yet, so the null-conditional call does nothing.
            chkNotify.Checked = notifyAboutUpdates;
        }

        /// <summary>
        /// True when the user asked for the update's details.
        /// </summary>
        public bool SeeDetailsUpgrade { get; private set; }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Ribbon1.GotoWebsite(lnkDownload.Text, "Download the latest version at:\r\n\r\n" + lnkDownload.Text);
        }

        private void chkNotify_CheckedChanged(object sender, EventArgs e)
        {
            NotifyOnUpdateChanged?.Invoke(this, new NotifyOnUpdateChangedEventArgs { NotifyUserAboutUpdates = chkNotify.Checked });
        }

        private void btnSeeDetails_Click(object sender, EventArgs e)
        {
            // Set before Close so the caller can read it once the dialog returns; Enter also lands
            // here, since this is the accept button.
            SeeDetailsUpgrade = true;
            Close();
        }
    }
}
