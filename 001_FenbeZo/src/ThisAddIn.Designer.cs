#pragma warning disable 1591

namespace FenbeZo {
    
    
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase {
        
        internal Microsoft.Office.Interop.Excel.Application Application;
        
        public ThisAddIn(Microsoft.Office.Tools.Excel.ApplicationFactory factory, System.IServiceProvider serviceProvider) : 
                base(factory, serviceProvider) {
            Globals.Factory = factory;
        }
        
        protected override void Initialize() {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.Excel.Application>(typeof(Microsoft.Office.Interop.Excel.Application), "Application");
            Globals.ThisAddIn = this;
        }
        
        protected override void FinishInitialization() {
            this.InternalStartup();
            this.OnStartup();
        }
        
        protected override Microsoft.Office.Tools.Ribbon.RibbonBase[] CreateRibbonObjects() {
            return new Microsoft.Office.Tools.Ribbon.RibbonBase[] { new Ribbon1() };
        }
    }
    
    internal sealed partial class Globals {
        
        private static ThisRibbonCollection _ThisRibbonCollection;
        
        private Globals() {
        }
        
        internal static ThisAddIn ThisAddIn { get; set; }
        
        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory { get; set; }
        
        internal static ThisRibbonCollection Ribbons {
            get {
                if (_ThisRibbonCollection == null) {
                    _ThisRibbonCollection = new ThisRibbonCollection(Factory.GetRibbonFactory());
                }
                return _ThisRibbonCollection;
            }
        }
    }
}

#pragma warning restore 1591
