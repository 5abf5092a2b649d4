/*
 * Exposes interpolation as COM worksheet functions, and each one hands Interp two calls into
 * SRS1CSWrapper: one for a single x and one for many. Interp turns the X, Y and input cells into
 * double arrays and picks a call by how many inputs there are. It then shows each VarResult as its
 * number or as its error text.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace FenbeZo
{
  /// <summary>
  /// The worksheet functions. One x gives one value; a range of x's gives a vertical array. A
  /// failed calculation gives the library's error text in the cell.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class SplineFunctions : ISplineFunctions
  {
    public object Cubic_Spline(Excel.Range sourceData_X, Excel.Range sourceData_Y, object input)
    {
      return Interp(sourceData_X, sourceData_Y, input,
        (x, y, v) => { SRS1CSWrapper.Cubic_Spline(x, y, v, out VarResult r); return r; },
        (x, y, v) => { SRS1CSWrapper.Cubic_Spline(x, y, v, out VarResult[] r); return r; });
    }

    public object OneWay_Spline(Excel.Range sourceData_X, Excel.Range sourceData_Y, object input)
    {
      return SlopeSpline(sourceData_X, sourceData_Y, input, SlopeSplineType.OneWay);
    }

    public object Bessel_Spline(Excel.Range sourceData_X, Excel.Range sourceData_Y, object input)
    {
      return SlopeSpline(sourceData_X, sourceData_Y, input, SlopeSplineType.Bessel);
    }

    public object Linear_Interp(Excel.Range sourceData_X, Excel.Range sourceData_Y, object input)
    {
      return Interp(sourceData_X, sourceData_Y, input,
        (x, y, v) => { SRS1CSWrapper.Linear_Interp(x, y, v, out VarResult r); return r; },
        (x, y, v) => { SRS1CSWrapper.Linear_Interp(x, y, v, out VarResult[] r); return r; });
    }

    private static object SlopeSpline(Excel.Range sourceData_X, Excel.Range sourceData_Y, object input, SlopeSplineType type)
    {
      return Interp(sourceData_X, sourceData_Y, input,
        (x, y, v) => { SRS1CSWrapper.SlopeDefinedHermite_Spline(x, y, v, type, out VarResult r); return r; },
        (x, y, v) =>
        {
          InterpError err = SRS1CSWrapper.SlopeDefinedHermite_Spline(x, y, v, type, out VarResult[] r);
          // When the batch call reports anything but NoError, every result is rebuilt with only
          // Error set, using its own message if it has one and the error's enum name otherwise, so
          // each cell shows text and no number.
          return err == InterpError.NoError ? r : r.Select(one => new VarResult { Error = string.IsNullOrEmpty(one.Error) ? err.ToString() : one.Error }).ToArray();
        });
    }

    /// <summary>
    /// input is a number, or a Range of one cell or several.
    /// </summary>
    private static object Interp(Excel.Range sourceData_X, Excel.Range sourceData_Y, object input,
      Func<double[], double[], double, VarResult> one, Func<double[], double[], double[], VarResult[]> many)
    {
      double[] x = ToDoubles(sourceData_X.Value2);
      double[] y = ToDoubles(sourceData_Y.Value2);
      // A number typed into the formula arrives as a plain value, and a cell reference arrives as
      // a Range whose Value2 is read.
      double[] inputs = ToDoubles(input is Excel.Range ? ((Excel.Range)input).Value2 : input);
      // One input gives a single value; an input range whose cells are all empty leaves zero
      // inputs and takes the batch path, which returns a zero-row array.
      if (inputs.Length == 1)
        return ToCell(one(x, y, inputs[0]));

      VarResult[] results = many(x, y, inputs);
      // One column with one row for each result, so a range of x's fills downward whatever its
      // shape.
      object[,] cells = new object[results.Length, 1];
      for (int i = 0; i < results.Length; i++)
        cells[i, 0] = ToCell(results[i]);
      return cells;
    }

    private static object ToCell(VarResult result)
    {
      return string.IsNullOrEmpty(result.Error) ? (object)result.Val : result.Error;
    }

    /// <summary>
    /// A Range's Value2 is one value or a 1-based object[,]; empty cells are skipped.
    /// </summary>
    private static double[] ToDoubles(object value2)
    {
      object[] values = value2 is Array ? ((Array)value2).Cast<object>().ToArray() : new[] { value2 };
      return values.Where(v => v != null).Select(v => Convert.ToDouble(v)).ToArray();
    }
  }
}
