namespace FenbeZo
{
  // provides enumeration values for what to do
  // with x points < xMin or > xMax
  public enum EndPointCalc
  {
    // values need to be outside the range of
    // nodes for interpolation that cannot do
    // extend.

    // For methods that CAN EXTEND (and it is 
    // THE DEFAULT for those methods):
    // Those methods will calc values
    // outside the range using end point 3 coef
    // that all methods use. Values of
    // Parabola, SecondDerivZero, and Flat are
    // only applicable to that end point coef calc

    // For methods that CAN'T EXTEND
    // treat values outside the range as an error
    // condition and return some error indicator
    // (like #N/A or -9999) if EndPointCalc == Extend
    // OR SecondDerivZero. Otherwise, use parabola
    // or flat calcs as noted below.

    // values outside the range  handled this way
    Extend= 0,                  // (Default) extend the spline based on regression coefficients
    /// <summary>
    /// Extend is 0, so default(EndPointCalc) and any unset setting mean extend.
    /// </summary>
    Parabola = 1,               // re-fit a parabola using 3 points and then use a straight line from the smallest / largest x point; will not work for interpolation methods that can't extend
    /// <summary>
    /// Methods that can't extend treat this like Extend and return an error indicator outside the
    /// range.
    /// </summary>
    SecondDerivZero =2,         // end condition with a second derivative of zero
    /// <summary>
    /// Flat can be used by every method, including those that can't extend.
    /// </summary>
    Flat = 3                    // use a flat horizontal line from the starting value, as opposed to extending the spline
  }
}
