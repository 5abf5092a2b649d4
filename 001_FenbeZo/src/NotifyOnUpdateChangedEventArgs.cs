/*
 * Carries a changed setting for whether users should be told about updates.
 */
namespace FenbeZo
{
  public delegate void NotifyOnUpdateChangedEventHandler(object sourceObj, NotifyOnUpdateChangedEventArgs args);

  public class NotifyOnUpdateChangedEventArgs : System.EventArgs
  {
    public bool NotifyUserAboutUpdates { get; set; }
  }
}
