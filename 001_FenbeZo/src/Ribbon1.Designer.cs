namespace FenbeZo
{
    partial class Ribbon1 : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Ribbon1()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tab1 = this.Factory.CreateRibbonTab();
            this.grpSpline = this.Factory.CreateRibbonGroup();
            this.grpUpdates = this.Factory.CreateRibbonGroup();
            this.grpAbout = this.Factory.CreateRibbonGroup();
            this.btnHelpAndDemos = this.Factory.CreateRibbonButton();
            this.btnMoreCurveFitting = this.Factory.CreateRibbonButton();
            this.btnRefreshRepairWb = this.Factory.CreateRibbonButton();
            this.chkAutoCheckUpdates = this.Factory.CreateRibbonCheckBox();
            this.btnCheckForUpdates = this.Factory.CreateRibbonButton();
            this.btnAbout = this.Factory.CreateRibbonButton();
            this.btnFeedback = this.Factory.CreateRibbonButton();
            this.btnRegistration = this.Factory.CreateRibbonButton();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.grpSpline);
            this.tab1.Groups.Add(this.grpUpdates);
            this.tab1.Groups.Add(this.grpAbout);
            this.tab1.Label = "Cubic Spline";
            // 
            // grpSpline
            // 
            this.grpSpline.Items.Add(this.btnHelpAndDemos);
            this.grpSpline.Items.Add(this.btnMoreCurveFitting);
            this.grpSpline.Items.Add(this.btnRefreshRepairWb);
            this.grpSpline.Label = "Cubic Spline";
            // 
            // grpUpdates
            // 
            this.grpUpdates.Items.Add(this.chkAutoCheckUpdates);
            this.grpUpdates.Items.Add(this.btnCheckForUpdates);
            this.grpUpdates.Label = "Updates";
            // 
            // grpAbout
            // 
            this.grpAbout.Items.Add(this.btnAbout);
            this.grpAbout.Items.Add(this.btnFeedback);
            this.grpAbout.Items.Add(this.btnRegistration);
            this.grpAbout.Label = "About";
            // 
            // btnHelpAndDemos
            // 
            this.btnHelpAndDemos.Label = "Help and Demos";
            this.btnHelpAndDemos.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHelpAndDemos_Click);
            // 
            // btnMoreCurveFitting
            // 
            this.btnMoreCurveFitting.Label = "More Curve Fitting";
            this.btnMoreCurveFitting.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnMoreCurveFitting_Click);
            // 
            // btnRefreshRepairWb
            // 
            this.btnRefreshRepairWb.Label = "Refresh / Repair Workbook";
            this.btnRefreshRepairWb.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRefreshRepairWb_Click);
            // 
            // chkAutoCheckUpdates
            // 
            this.chkAutoCheckUpdates.Label = "Automatically check for updates";
            this.chkAutoCheckUpdates.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.chkAutoCheckUpdates_Click);
            // 
            // btnCheckForUpdates
            // 
            this.btnCheckForUpdates.Label = "Check for Updates Now";
            this.btnCheckForUpdates.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCheckForUpdates_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.Label = "About";
            this.btnAbout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAbout_Click);
            // 
            // btnFeedback
            // 
            this.btnFeedback.Label = "Feedback";
            this.btnFeedback.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnFeedback_Click);
            // 
            // btnRegistration
            // 
            this.btnRegistration.Label = "Registration";
            this.btnRegistration.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnRegistration_Click);
            // 
            // Ribbon1
            // 
            this.Tabs.Add(this.tab1);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon1_Load);
        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tab1;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpSpline;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpUpdates;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpAbout;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHelpAndDemos;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnMoreCurveFitting;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRefreshRepairWb;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkAutoCheckUpdates;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCheckForUpdates;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAbout;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnFeedback;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnRegistration;
    }
}
