/*
 * Declares a COM-visible interface for Excel of four interpolation functions; each takes Excel
 * ranges of source X and Y values and an input, and returns an object.
 */
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace FenbeZo
{
  /// <summary>
  /// The fixed Guid keeps the interface identity stable for COM clients between builds.
  /// </summary>
  [ComVisible(true)]
	[Guid("56551570-2661-493E-8537-EE6EE9E47561")]
  public interface ISplineFunctions
  {
    // Main calc methods:
    object Cubic_Spline(Excel.Range sourceData_X,
      Excel.Range sourceData_Y, object input);

    object OneWay_Spline(Excel.Range sourceData_X,
      Excel.Range sourceData_Y, object input);

    object Bessel_Spline(Excel.Range sourceData_X,
      Excel.Range sourceData_Y, object input);

    object Linear_Interp(Excel.Range sourceData_X,
      Excel.Range sourceData_Y, object input);
  }
}
