// Stand-in for the spreadsheet program's interop types (Microsoft.Office.Interop.Excel and
// Microsoft.Office.Core): only the members the add-in calls, plus the host's part of holding a
// sheet and calculating its formulas by calling the add-in's automation classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void Invalidate();
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1,
    }

    public class Application : IServiceProvider
    {
        private readonly Dictionary<Type, object> _automationObjects = new Dictionary<Type, object>();

        /// <summary>
        /// The assembly whose public ComVisible classes supply the worksheet functions.
        /// </summary>
        internal Assembly AddInAssembly;

        public Application(Workbook workbook)
        {
            ActiveWorkbook = workbook;
            foreach (Worksheet ws in workbook.Worksheets)
                ws.Application = this;
        }

        public Workbook ActiveWorkbook { get; }

        /// <summary>
        /// Only the active workbook is recalculated here, whereas Excel's CalculateFull
        /// recalculates every open workbook.
        /// </summary>
        public void CalculateFull()
        {
            foreach (Worksheet ws in ActiveWorkbook.Worksheets)
                ws.Calculate();
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        internal object CallFunction(string name, object[] args)
        {
            foreach (Type t in AddInAssembly == null ? Type.EmptyTypes : AddInAssembly.GetExportedTypes())
            {
                MethodInfo mi = t.GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                ComVisibleAttribute comVisible = (ComVisibleAttribute)Attribute.GetCustomAttribute(t, typeof(ComVisibleAttribute));
                if (mi == null || !t.IsClass || comVisible == null || !comVisible.Value)
                    continue;
                if (!_automationObjects.TryGetValue(t, out object obj))
                    _automationObjects[t] = obj = Activator.CreateInstance(t);
                return mi.Invoke(obj, args);
            }

            // An unknown function gives the text "#NAME?" here, whereas Excel puts an error value
            // in the cell, which Value2 reads as an Int32 code, not a string.
            return "#NAME?";
        }
    }

    public class Workbook
    {
        public Workbook(params Worksheet[] worksheets)
        {
            Worksheets = worksheets.ToList();
        }

        /// <summary>
        /// A 0-based list, unlike Excel's Worksheets collection, which is indexed from 1.
        /// </summary>
        public List<Worksheet> Worksheets { get; }
    }

    internal class Cell
    {
        /// <summary>
        /// What was entered; null for a cell that only shows part of an array result.
        /// </summary>
        public string Text;
        public object Value;
    }

    public class Worksheet
    {
        internal readonly SortedDictionary<(int Row, int Col), Cell> CellMap = new SortedDictionary<(int Row, int Col), Cell>();
        internal Application Application;

        /// <summary>
        /// One row a line, cells tab-separated.
        /// </summary>
        public Worksheet(string text)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int r = 0; r < lines.Length; r++)
            {
                string[] parts = lines[r].Split('\t');
                for (int c = 0; c < parts.Length; c++)
                    SetText(r + 1, c + 1, parts[c]);
            }
        }

        /// <summary>
        /// The bounds run to int.MaxValue rather than to the sheet's real row and column limits as
        /// in Excel.
        /// </summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, int.MaxValue, int.MaxValue); }
        }

        internal void SetText(int row, int col, string text)
        {
            CellMap.Remove((row, col));
            if (string.IsNullOrEmpty(text))
                return;
            double d;
            object value = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : text;
            CellMap[(row, col)] = new Cell { Text = text, Value = text.StartsWith("=") ? null : value };
        }

        /// <summary>
        /// Evaluates every formula; an array result fills the cells down and right of its formula.
        /// </summary>
        internal void Calculate()
        {
            foreach (var key in CellMap.Where(kv => kv.Value.Text == null).Select(kv => kv.Key).ToList())
                CellMap.Remove(key);

            foreach (var kv in CellMap.Where(kv => kv.Value.Text.StartsWith("=")).ToList())
            {
                object result = Evaluate(kv.Value.Text);
                Array arr = result as Array;
                if (arr == null || arr.Rank != 2)
                {
                    kv.Value.Value = result;
                    continue;
                }

                for (int i = 0; i < arr.GetLength(0); i++)
                {
                    for (int j = 0; j < arr.GetLength(1); j++)
                    {
                        object v = arr.GetValue(arr.GetLowerBound(0) + i, arr.GetLowerBound(1) + j);
                        var pos = (kv.Key.Row + i, kv.Key.Col + j);
                        if (i + j == 0)
                            kv.Value.Value = v;
                        else if (!CellMap.ContainsKey(pos))
                            CellMap[pos] = new Cell { Value = v };
                    }
                }
            }
        }

        private object Evaluate(string formula)
        {
            // Only a formula that is one function call with number or cell-reference arguments is
            // evaluated here; operators, nested calls and text arguments, which Excel accepts,
            // give "#NAME?" or "#VALUE!".
            Match m = Regex.Match(formula, @"^=\s*([\w.]+)\s*\((.*)\)\s*$");
            if (!m.Success)
                return "#NAME?";
            try
            {
                object[] args = m.Groups[2].Value.Split(',').Select(a => a.Trim()).Where(a => a.Length > 0).Select(Argument).ToArray();
                return Application.CallFunction(m.Groups[1].Value, args);
            }
            catch
            {
                return "#VALUE!";
            }
        }

        private object Argument(string arg)
        {
            Match m = Regex.Match(arg, @"^\$?([A-Za-z]+)\$?(\d+)(?::\$?([A-Za-z]+)\$?(\d+))?$");
            if (!m.Success)
                return double.Parse(arg, CultureInfo.InvariantCulture);
            int r1 = int.Parse(m.Groups[2].Value), c1 = ColumnNumber(m.Groups[1].Value);
            if (!m.Groups[3].Success)
                return new Range(this, r1, c1, r1, c1);
            return new Range(this, r1, c1, int.Parse(m.Groups[4].Value), ColumnNumber(m.Groups[3].Value));
        }

        internal static int ColumnNumber(string letters)
        {
            return letters.ToUpperInvariant().Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
        }

        internal static string ColumnName(int col)
        {
            string name = "";
            for (; col > 0; col = (col - 1) / 26)
                name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }
    }

    public class Range
    {
        private readonly Worksheet _sheet;
        private readonly int _row2, _col2;

        internal Range(Worksheet sheet, int row, int col, int row2, int col2)
        {
            _sheet = sheet;
            Row = row;
            Column = col;
            _row2 = row2;
            _col2 = col2;
        }

        public int Row { get; }

        public int Column { get; }

        /// <summary>
        /// One cell's value; for several cells a 1-based object[,].
        /// </summary>
        public object Value2
        {
            get
            {
                if (Row == _row2 && Column == _col2)
                    return CellValue(Row, Column);
                Array values = Array.CreateInstance(typeof(object), new[] { _row2 - Row + 1, _col2 - Column + 1 }, new[] { 1, 1 });
                for (int r = Row; r <= _row2; r++)
                    for (int c = Column; c <= _col2; c++)
                        values.SetValue(CellValue(r, c), r - Row + 1, c - Column + 1);
                return values;
            }
        }

        public object Formula
        {
            get
            {
                Cell cell;
                return _sheet.CellMap.TryGetValue((Row, Column), out cell) && cell.Text != null ? cell.Text : "";
            }
            set
            {
                _sheet.SetText(Row, Column, Convert.ToString(value, CultureInfo.InvariantCulture));
                _sheet.Application?.CalculateFull();
            }
        }

        public string Address
        {
            get { return get_Address(null, null, XlReferenceStyle.xlA1, null, null); }
        }

        public Range this[int row, int col]
        {
            get { return new Range(_sheet, Row + row - 1, Column + col - 1, Row + row - 1, Column + col - 1); }
        }

        /// <summary>
        /// All arguments are ignored here and the address is always absolute A1 style, while Excel
        /// honours RowAbsolute, ColumnAbsolute, ReferenceStyle and the rest.
        /// </summary>
        public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
        {
            string address = "$" + Worksheet.ColumnName(Column) + "$" + Row;
            return Row == _row2 && Column == _col2 ? address : address + ":$" + Worksheet.ColumnName(_col2) + "$" + _row2;
        }

        /// <summary>
        /// Replaces text in every formula of the range, ignoring case.
        /// </summary>
        public bool Replace(object What, object Replacement)
        {
            foreach (var kv in Cells().Where(kv => kv.Value.Text != null).ToList())
                _sheet.SetText(kv.Key.Row, kv.Key.Col, Regex.Replace(kv.Value.Text, Regex.Escape((string)What), ((string)Replacement).Replace("$", "$$"), RegexOptions.IgnoreCase));
            return true;
        }

        /// <summary>
        /// The next cell after After whose formula holds What, ignoring case, wrapping around the
        /// range; null when none does.
        /// </summary>
        public Range Find(object What, object After)
        {
            Range after = (Range)After;
            var hits = Cells().Where(kv => kv.Value.Text != null && kv.Value.Text.IndexOf((string)What, StringComparison.OrdinalIgnoreCase) >= 0).Select(kv => kv.Key).ToList();
            if (hits.Count == 0)
                return null;
            var next = hits.FirstOrDefault(k => k.CompareTo((after.Row, after.Column)) > 0);
            if (next.Row == 0)
                next = hits[0];
            return new Range(_sheet, next.Row, next.Col, next.Row, next.Col);
        }

        private IEnumerable<KeyValuePair<(int Row, int Col), Cell>> Cells()
        {
            return _sheet.CellMap.Where(kv => kv.Key.Row >= Row && kv.Key.Row <= _row2 && kv.Key.Col >= Column && kv.Key.Col <= _col2);
        }

        private object CellValue(int row, int col)
        {
            Cell cell;
            return _sheet.CellMap.TryGetValue((row, col), out cell) ? cell.Value : null;
        }
    }
}
