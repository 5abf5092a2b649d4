/*
 * Binds six controls two-way to an SRS1CSRegInfo, so each edit is written into that object as it
 * happens rather than when the dialog closes. The Save button follows the object's IsDirty flag
 * through IsDirtyChanged. On Cancel the object still holds the edits, and SavedOK is how the
 * caller tells the two ways of closing apart.
 */
using System;
using System.Windows.Forms;

namespace FenbeZo
{
    /// <summary>
    /// Edits a registration record; Save is enabled only while the record has changes.
    /// </summary>
    public partial class FrmRegistration : Form
    {
        private readonly SRS1CSRegInfo _regInfo;

        public FrmRegistration(SRS1CSRegInfo regInfo)
        {
            InitializeComponent();
            _regInfo = regInfo;
            // OnPropertyChanged pushes every keystroke into regInfo instead of waiting for focus
            // to leave, so the object sees each change at once; formatting is off.
            txtName.DataBindings.Add("Text", regInfo, nameof(SRS1CSRegInfo.Name), false, DataSourceUpdateMode.OnPropertyChanged);
            txtEmail.DataBindings.Add("Text", regInfo, nameof(SRS1CSRegInfo.Email), false, DataSourceUpdateMode.OnPropertyChanged);
            txtCompany.DataBindings.Add("Text", regInfo, nameof(SRS1CSRegInfo.Company), false, DataSourceUpdateMode.OnPropertyChanged);
            txtCountryCode.DataBindings.Add("Text", regInfo, nameof(SRS1CSRegInfo.CountryCode), false, DataSourceUpdateMode.OnPropertyChanged);
            chkEmailProductInfo.DataBindings.Add("Checked", regInfo, nameof(SRS1CSRegInfo.EmailProductInfo), false, DataSourceUpdateMode.OnPropertyChanged);
            chkEmailExcelTips.DataBindings.Add("Checked", regInfo, nameof(SRS1CSRegInfo.EmailExcelTips), false, DataSourceUpdateMode.OnPropertyChanged);
            regInfo.IsDirtyChanged += regInfo_IsDirtyChanged;
            // Unsubscribing on close drops regInfo's reference to this form, so later IsDirty
            // changes do not reach a closed form's button.
            FormClosed += (s, e) => regInfo.IsDirtyChanged -= regInfo_IsDirtyChanged;
            // The handler runs only when the event is raised, so the starting state is set here.
            btnSave.Enabled = regInfo.IsDirty;
        }

        /// <summary>
        /// True when the dialog was closed with Save.
        /// </summary>
        public bool SavedOK { get; private set; }

        private void regInfo_IsDirtyChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = _regInfo.IsDirty;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Set before Close so the flag is already true when the caller regains control after
            // the dialog.
            SavedOK = true;
            Close();
        }
    }
}
