namespace FenbeZo
{
  // used to return values from the native spline library that
  // indicate calc failure
  public enum InterpError
  {
    /// <summary>
    /// The numbers are shared with the native spline library, so each value must stay as it is;
    /// renumbering misreports failures.
    /// </summary>
    NoError = 0,                                              // No error
    NumXandYNotEqual = 1,                                     // The number of X data points and Y data points do not match!
    InvalidSingleInputValue = 2,                              // The specified interpolation value is invalid! Only 2 decimal digits allowed.
    InvalidInputInInputSet = 3,                               // An invalid value found in the input dataset! Input cannot be empty or invalid. Only 2 decimal digits allowed.
    /// <summary>
    /// Codes 4 and 5 concern slope data: each slope X needs exactly three entries, and each weight
    /// must be positive.
    /// </summary>
    IncorrectNumberOfSlopeEntries = 4,                        // For a slope input X value, there are not exactly 3 slope entries!
    InvalidWeightValueEntry = 5,                              // All 3 slope weight data points must greater than zero and not empty
    CouldNotGetSourceXVals = 6,                               // Unable to read X values in the source range! Verify source range has values.
    CouldNotGetSourceYVals = 7,                               // Unable to read Y values in the source range! Verify source range has values.
    CouldNotGetSourceSlopeVals = 8,                           // Unable to read slope values in the source slope range! Verify source range has values.
    CouldNotGetNewXVals = 9,                                  // Unable to read new X values in the input range! Verify input range has values.
    /// <summary>
    /// Codes 10, 13 and 14 come from inside the calculation rather than from worksheet input.
    /// </summary>
    ErrorSortingValues = 10,                                  // External code error - error sorting values
    /// <summary>
    /// The minimum number of unique points differs by method: three for OneWay and Bessel, two for
    /// Linear.
    /// </summary>
    NotEnoughUniqueDataPtsNeed3 = 11,                         // There are less than 3 unique X/Y data points (in the source dataset), The Oneway/Bessel Interpolation functions require at least 3 unique data points.
    NotEnoughUniqueDataPtsNeed2 = 12,                         // There are less than 2 unique X/Y data points (in the source dataset), The Linear interpolation function requires at least 2 unique data points.
    ErrorCalculatingSplineCoef = 13,                          // External code error - error in calculating spline coefficients
    ErrorCalculatingCubicSpline = 14,                         // External code error - error in calculating cubic spline
  }
}
