namespace FenbeZo
{
  // provides enumeration values for the various
  // types of Slope splines - 3 point extrema splines.
  public enum SlopeSplineType
  {
    /// <summary>
    /// Numbering starts at 1, so default(SlopeSplineType) is 0, which names no member.
    /// </summary>
    OneWay = 1,
    Bessel = 2,
  }
}
