/*
 * Feedback dialog whose two links hand their own text to Ribbon1.GotoWebsite; the e-mail link adds
 * a mailto: prefix and passes a second message that names the address.
 */
using System.Windows.Forms;

namespace FenbeZo
{
    public partial class FrmContact : Form
    {
        public FrmContact()
        {
            InitializeComponent();
        }

        private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Ribbon1.GotoWebsite("mailto:" + lnkEmail.Text, "Send your feedback by e-mail to:\r\n\r\n" + lnkEmail.Text);
        }

        private void lnkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Ribbon1.GotoWebsite(lnkWebsite.Text);
        }
    }
}
