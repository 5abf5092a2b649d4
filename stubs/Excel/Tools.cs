// Stand-in for the Office tools runtime (Microsoft.Office.Tools.*,
// Microsoft.VisualStudio.Tools.Applications.Runtime): only the members the add-in calls, plus the
// host's part of starting the add-in and raising its ribbon's events.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>
    /// Marks the class that the runtime creates to start the add-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory()
        {
            return _ribbonFactory;
        }
    }
}

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        private readonly IServiceProvider _serviceProvider;

        protected AddInBase(Excel.ApplicationFactory factory, IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual RibbonBase[] CreateRibbonObjects()
        {
            return new RibbonBase[0];
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)_serviceProvider.GetService(type);
        }

        /// <summary>
        /// The runtime's start: initialize, create the ribbons, then raise Startup.
        /// </summary>
        internal RibbonBase[] Start()
        {
            Initialize();
            RibbonBase[] ribbons = CreateRibbonObjects();
            FinishInitialization();
            return ribbons;
        }

        internal void Stop()
        {
            OnShutdown();
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControl Control { get; internal set; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
        public IRibbonUI RibbonUI { get; internal set; }
    }

    public class RibbonFactory
    {
        internal readonly Collection<RibbonBase> Ribbons = new Collection<RibbonBase>();

        public RibbonTab CreateRibbonTab()
        {
            return new RibbonTab();
        }

        public RibbonGroup CreateRibbonGroup()
        {
            return new RibbonGroup();
        }

        public RibbonButton CreateRibbonButton()
        {
            return new RibbonButton();
        }

        public RibbonCheckBox CreateRibbonCheckBox()
        {
            return new RibbonCheckBox();
        }
    }

    public class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            _factory = factory;
        }

        protected T GetRibbon<T>() where T : RibbonBase
        {
            return _factory.Ribbons.OfType<T>().FirstOrDefault();
        }
    }

    public class RibbonComponent : Component
    {
        private string _label;

        /// <summary>
        /// Raised when a property the ribbon shows is set, so the host's window follows.
        /// </summary>
        internal event EventHandler Changed;

        public string Label
        {
            get { return _label; }
            set { _label = value; OnChanged(); }
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public RibbonComponent Parent { get; internal set; }

        public virtual IRibbonUI RibbonUI
        {
            get { return Parent?.RibbonUI; }
        }
    }

    /// <summary>
    /// Sets the Parent of what is added.
    /// </summary>
    public class RibbonComponentCollection<T> : Collection<T> where T : RibbonComponent
    {
        private readonly RibbonComponent _owner;

        internal RibbonComponentCollection(RibbonComponent owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }
    }

    public class RibbonBase : RibbonComponent
    {
        internal IRibbonUI UI;

        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new RibbonComponentCollection<RibbonTab>(this);
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }

        public RibbonComponentCollection<RibbonTab> Tabs { get; }

        public override IRibbonUI RibbonUI
        {
            get { return UI; }
        }

        public event RibbonUIEventHandler Load;

        internal void OnLoad()
        {
            Load?.Invoke(this, new RibbonUIEventArgs { RibbonUI = UI });
        }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonTab()
        {
            Groups = new RibbonComponentCollection<RibbonGroup>(this);
        }

        public RibbonComponentCollection<RibbonGroup> Groups { get; }
    }

    public class RibbonGroup : RibbonComponent
    {
        public RibbonGroup()
        {
            Items = new RibbonComponentCollection<RibbonControl>(this);
        }

        public RibbonComponentCollection<RibbonControl> Items { get; }
    }

    public class RibbonControl : RibbonComponent
    {
        public event RibbonControlEventHandler Click;

        /// <summary>
        /// The host's part of a click.
        /// </summary>
        public void PerformClick()
        {
            // Only raises Click, passing this control as the event's control; a check box's
            // Checked stays as it was, whereas in Office a click on a ribbon check box toggles
            // Checked before Click is raised, so callers here set Checked themselves first.
            Click?.Invoke(this, new RibbonControlEventArgs { Control = this });
        }
    }

    public class RibbonButton : RibbonControl
    {
    }

    public class RibbonCheckBox : RibbonControl
    {
        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; OnChanged(); }
        }
    }
}
