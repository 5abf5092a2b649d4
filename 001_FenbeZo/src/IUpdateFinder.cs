/*
 * Declares an update checker that notifies property changes. Callers set the app name, current
 * version and links, call CheckForUpdateNow, then read status and results.
 */
using System;
using System.ComponentModel;

namespace FenbeZo
{
  /// <summary>
  /// Checks for a newer version of the application
  /// </summary>
  public interface IUpdateFinder : INotifyPropertyChanged
  {
    string AppName { get; set; }

    Version VerCur { get; set; }

    string DefaultPageLink { get; set; }

    string LatestVerXmlUrl { get; set; }

    UpdateFindStatus Status { get; }

    string ErrMsg { get; }

    string DownloadUrl { get; }

    Version VerLatest { get; }

    string LatestVerDesc { get; }

    bool NewerVersionFound { get; }

    void CheckForUpdateNow();

    /// <summary>
    /// Raised when a check ends; its arguments report whether it completed OK.
    /// </summary>
    event FinishedUpdateCheckEventHandler FinishedCheckForUpdates;
  }
}
