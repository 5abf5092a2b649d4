// Stand-in for the spreadsheet program (host program, not rebuilt): it starts an add-in as the
// Office tools runtime would and shows its ribbon and the active worksheet in one window.
// Start: mono ExcelStandIn.exe <path to the add-in dll> [<book file>]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelStandIn
{
    public class Host : IRibbonUI
    {
        public readonly Excel.Application Application;
        public readonly AddInBase AddIn;
        public readonly RibbonBase[] Ribbons;

        /// <summary>
        /// Creates the add-in's start class, hands it the Application, runs its startup, creates its
        /// ribbons and gives them their RibbonUI; then calculates the workbook.
        /// </summary>
        public Host(Assembly addInAssembly, Excel.Application application)
        {
            Application = application;
            application.AddInAssembly = addInAssembly;
            Type startup = addInAssembly.GetTypes().First(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            AddIn = (AddInBase)Activator.CreateInstance(startup, new ApplicationFactory(), application);
            Ribbons = AddIn.Start();
            foreach (RibbonBase ribbon in Ribbons)
                ribbon.UI = this;
            application.CalculateFull();
        }

        public event EventHandler Invalidated;

        public void Invalidate()
        {
            Invalidated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises each ribbon's Load, as the program does once its window is up.
        /// </summary>
        public void LoadRibbons()
        {
            foreach (RibbonBase ribbon in Ribbons)
                ribbon.OnLoad();
        }

        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: ExcelStandIn.exe <add-in dll> [<book file>]");
                Environment.ExitCode = 1;
                return;
            }

            var sheet = new Excel.Worksheet(args.Length > 1 ? File.ReadAllText(args[1]) : "");
            var host = new Host(Assembly.LoadFrom(args[0]), new Excel.Application(new Excel.Workbook(sheet)));
            System.Windows.Forms.Application.Run(new HostWindow(host));
        }
    }

    /// <summary>
    /// The ribbon's controls as plain buttons and check boxes above the active worksheet's grid.
    /// </summary>
    internal class HostWindow : Form
    {
        private readonly Host _host;
        private readonly Excel.Worksheet _sheet;
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersWidth = 50 };

        public HostWindow(Host host)
        {
            _host = host;
            _sheet = host.Application.ActiveWorkbook.Worksheets[0];
            Text = "Spreadsheet stand-in";
            Width = 1000;
            Height = 600;

            var ribbonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (RibbonTab tab in host.Ribbons.SelectMany(r => r.Tabs))
            {
                foreach (RibbonGroup group in tab.Groups)
                {
                    var box = new GroupBox { Text = tab.Label + ": " + group.Label, AutoSize = true };
                    var items = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown };
                    foreach (RibbonControl control in group.Items)
                        items.Controls.Add(CreateControl(control));
                    box.Controls.Add(items);
                    ribbonPanel.Controls.Add(box);
                }
            }

            int cols = Math.Max(8, _sheet.CellMap.Keys.Select(k => k.Col).DefaultIfEmpty().Max() + 2);
            int rows = Math.Max(20, _sheet.CellMap.Keys.Select(k => k.Row).DefaultIfEmpty().Max() + 5);
            for (int c = 1; c <= cols; c++)
                _grid.Columns.Add(Excel.Worksheet.ColumnName(c), Excel.Worksheet.ColumnName(c));
            _grid.Rows.Add(rows);
            _grid.CellBeginEdit += (s, e) => _grid[e.ColumnIndex, e.RowIndex].Value = _sheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1].Formula;
            _grid.CellEndEdit += (s, e) =>
            {
                _sheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1].Formula = Convert.ToString(_grid[e.ColumnIndex, e.RowIndex].Value);
                BeginInvoke((Action)ShowSheet);
            };

            Controls.Add(_grid);
            Controls.Add(ribbonPanel);
            ShowSheet();
            Shown += (s, e) => _host.LoadRibbons();
            Activated += (s, e) => ShowSheet();
            FormClosed += (s, e) => _host.AddIn.Stop();
        }

        private Control CreateControl(RibbonControl control)
        {
            RibbonCheckBox check = control as RibbonCheckBox;
            // Every control that is not a check box becomes a plain button, whatever its ribbon
            // type, so a menu, drop-down or gallery shows only its label and its click.
            ButtonBase button = check == null ? (ButtonBase)new Button { AutoSize = true } : new CheckBox { AutoSize = true };
            EventHandler show = (s, e) =>
            {
                button.Text = control.Label;
                if (check != null)
                    ((CheckBox)button).Checked = check.Checked;
            };
            show(null, null);
            _host.Invalidated += show;
            control.Changed += show;
            button.Click += (s, e) =>
            {
                if (check != null)
                    check.Checked = ((CheckBox)button).Checked;
                control.PerformClick();
                ShowSheet();
            };
            return button;
        }

        private void ShowSheet()
        {
            for (int r = 0; r < _grid.Rows.Count; r++)
            {
                _grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
                for (int c = 0; c < _grid.Columns.Count; c++)
                    if (!_grid[c, r].IsInEditMode)
                        _grid[c, r].Value = _sheet.Cells[r + 1, c + 1].Value2;
            }
        }
    }
}
