namespace FenbeZo
{
  /// <summary>
  /// Update Checker Status values
  /// </summary>
  public enum UpdateFindStatus
  {
    NotStarted = 0,
    CheckingForUpdates = 1,
    /// <summary>
    /// Any value &gt;= CompletedOk means the check has ended, with or without error.
    /// </summary>
    CompletedOk = 10,
    CompletedWithError = 100
  }
}
