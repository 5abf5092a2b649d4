// Stand-in for the spline library SRS1CS.dll, which FenbeZo's SRS1CSWrapper loads by reflection.
// It holds only what the wrapper looks up; the maths is handed on to MathNet.Numerics.
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Interpolation;

namespace SRS1CS
{
    /// <summary>
    /// The library's own error codes; the numbers are the add-in's.
    /// </summary>
    public enum InterpError
    {
        NoError = 0,
        NumXandYNotEqual = 1,
        NotEnoughUniqueDataPtsNeed3 = 11,
        NotEnoughUniqueDataPtsNeed2 = 12,
        ErrorCalculatingCubicSpline = 14,
    }

    /// <summary>
    /// One result; ToString gives "value|error", the value in the current culture.
    /// </summary>
    public struct VarResult
    {
        public double Val;
        public string Error;

        public override string ToString()
        {
            return Val.ToString("R") + "|" + Error;
        }
    }

    public static class SRS1CSFunc
    {
        private const int OneWay = 1;
        private const int Flat = 3;

        private static readonly Dictionary<InterpError, string> _errorTexts = new Dictionary<InterpError, string>
        {
            { InterpError.NumXandYNotEqual, "The number of X data points and Y data points do not match!" },
            { InterpError.NotEnoughUniqueDataPtsNeed3, "There are less than 3 unique X/Y data points (in the source dataset), The Oneway/Bessel Interpolation functions require at least 3 unique data points." },
            { InterpError.NotEnoughUniqueDataPtsNeed2, "There are less than 2 unique X/Y data points (in the source dataset), The Linear interpolation function requires at least 2 unique data points." },
            { InterpError.ErrorCalculatingCubicSpline, "External code error - error in calculating cubic spline" },
        };

        public static void Cubic_Spline(double[] sourceData_x, double[] sourceData_y, double inputVal, out VarResult result)
        {
            Cubic_Spline(sourceData_x, sourceData_y, new[] { inputVal }, out VarResult[] results);
            result = results[0];
        }

        public static void Cubic_Spline(double[] sourceData_x, double[] sourceData_y, double[] inputVals, out VarResult[] results)
        {
            Calc(sourceData_x, sourceData_y, inputVals, 0, CubicSpline.InterpolateNaturalSorted, 0, out results);
        }

        public static void Linear_Interp(double[] sourceData_x, double[] sourceData_y, double inputVal, out VarResult result)
        {
            Linear_Interp(sourceData_x, sourceData_y, new[] { inputVal }, out VarResult[] results);
            result = results[0];
        }

        public static void Linear_Interp(double[] sourceData_x, double[] sourceData_y, double[] inputVals, out VarResult[] results)
        {
            Calc(sourceData_x, sourceData_y, inputVals, 2, LinearSpline.InterpolateSorted, 0, out results);
        }

        public static InterpError SlopeDefinedHermite_Spline(double[] sourceData_x, double[] sourceData_y, double inputVal, int slopeSplineType, out VarResult result, int endPointCalc = 0)
        {
            InterpError err = SlopeDefinedHermite_Spline(sourceData_x, sourceData_y, new[] { inputVal }, slopeSplineType, out VarResult[] results, endPointCalc);
            result = results[0];
            return err;
        }

        /// <summary>
        /// OneWay is the monotone piecewise cubic (no overshoot between points); Bessel takes at each
        /// node the slope of the parabola through it and its two neighbours.
        /// </summary>
        public static InterpError SlopeDefinedHermite_Spline(double[] sourceData_x, double[] sourceData_y, double[] inputVals, int slopeSplineType, out VarResult[] results, int endPointCalc = 0)
        {
            Func<double[], double[], IInterpolation> make = CubicSpline.InterpolatePchipSorted;
            if (slopeSplineType != OneWay)
                make = (x, y) => CubicSpline.InterpolateHermiteSorted(x, y, x.Select((xi, i) => ParabolaSlope(x, y, Math.Min(Math.Max(i - 1, 0), x.Length - 3), xi)).ToArray());
            return Calc(sourceData_x, sourceData_y, inputVals, 3, make, endPointCalc, out results);
        }

        /// <summary>
        /// Slope at xAt of the parabola through the points first, first + 1 and first + 2.
        /// </summary>
        private static double ParabolaSlope(double[] x, double[] y, int first, double xAt)
        {
            double d0 = (y[first + 1] - y[first]) / (x[first + 1] - x[first]);
            double d1 = (y[first + 2] - y[first + 1]) / (x[first + 2] - x[first + 1]);
            double c = (d1 - d0) / (x[first + 2] - x[first]);
            return d0 + c * (2 * xAt - x[first] - x[first + 1]);
        }

        /// <summary>
        /// Points are sorted by x, a repeated x keeping its first point. Outside the x range the
        /// curve is extended, or held at its end value for Flat.
        /// </summary>
        private static InterpError Calc(double[] x, double[] y, double[] inputVals, int minPoints, Func<double[], double[], IInterpolation> make, int endPointCalc, out VarResult[] results)
        {
            InterpError err = InterpError.NoError;
            IInterpolation curve = null;
            var pts = x.Zip(y, (xi, yi) => new { xi, yi }).GroupBy(p => p.xi).Select(g => g.First()).OrderBy(p => p.xi).ToArray();
            double[] xs = pts.Select(p => p.xi).ToArray();
            if (x.Length != y.Length)
                err = InterpError.NumXandYNotEqual;
            else if (pts.Length < minPoints)
                err = minPoints == 3 ? InterpError.NotEnoughUniqueDataPtsNeed3 : InterpError.NotEnoughUniqueDataPtsNeed2;
            else
            {
                try { curve = make(xs, pts.Select(p => p.yi).ToArray()); }
                catch { err = InterpError.ErrorCalculatingCubicSpline; }
            }

            if (err != InterpError.NoError)
            {
                results = inputVals.Select(v => new VarResult { Error = _errorTexts[err] }).ToArray();
                return err;
            }

            results = inputVals.Select(v => new VarResult
            {
                Val = curve.Interpolate(endPointCalc == Flat ? Math.Min(Math.Max(v, xs[0]), xs[xs.Length - 1]) : v),
                Error = string.Empty
            }).ToArray();
            return err;
        }
    }
}
