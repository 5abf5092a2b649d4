/*
 * Carries a flag that tells event handlers whether the update check finished successfully.
 */
namespace FenbeZo
{
  public delegate void FinishedUpdateCheckEventHandler(object sender, FinishedUpdateCheckEventArgs args);

  public class FinishedUpdateCheckEventArgs : System.EventArgs
  {
    public bool UpdateCheckCompletedOK { get; set; }
  }
}
