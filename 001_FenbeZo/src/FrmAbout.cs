/*
 * Fills an About dialog with the app name and the version of the assembly that holds FrmAbout, and
 * passes the link's text to Ribbon1.GotoWebsite when it is clicked.
 */
using System.Windows.Forms;

namespace FenbeZo
{
    public partial class FrmAbout : Form
    {
        public FrmAbout()
        {
            InitializeComponent();
            lblProduct.Text = Global.AppName;
            lblVersion.Text = "Version " + typeof(FrmAbout).Assembly.GetName().Version;
        }

        private void lnkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Ribbon1.GotoWebsite(lnkWebsite.Text);
        }
    }
}
