/*
 * Checks a web address for a newer version. CheckForUpdateNow starts an asynchronous download, and
 * Finish runs when it ends or when it fails to start; Finish parses the XML, compares versions,
 * records the outcome and raises FinishedCheckForUpdates. Every property goes through Set, which
 * raises PropertyChanged only on a real change, so a bound view follows Status and the results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Xml.Linq;

namespace FenbeZo
{
  /// <summary>
  /// Reads the latest-version XML, for example
  /// &lt;LatestVersion&gt;&lt;Version&gt;3.1.0.0&lt;/Version&gt;&lt;Description&gt;...&lt;/Description&gt;&lt;DownloadUrl&gt;...&lt;/DownloadUrl&gt;&lt;/LatestVersion&gt;,
  /// without blocking the caller; the result comes back on the caller's UI thread.
  /// </summary>
  public class UpdateFinder : IUpdateFinder
  {
    public UpdateFinder(string appName, Version verCur, string latestVerXmlUrl, string defaultPageLink)
    {
      _appName = appName;
      _verCur = verCur;
      _latestVerXmlUrl = latestVerXmlUrl;
      _defaultPageLink = defaultPageLink;
    }

    private string _appName, _defaultPageLink, _latestVerXmlUrl, _errMsg, _downloadUrl, _latestVerDesc;
    private Version _verCur, _verLatest;
    private UpdateFindStatus _status = UpdateFindStatus.NotStarted;
    private bool _newerVersionFound;

    public string AppName { get => _appName; set => Set(ref _appName, value, nameof(AppName)); }
    public Version VerCur { get => _verCur; set => Set(ref _verCur, value, nameof(VerCur)); }
    public string DefaultPageLink { get => _defaultPageLink; set => Set(ref _defaultPageLink, value, nameof(DefaultPageLink)); }
    public string LatestVerXmlUrl { get => _latestVerXmlUrl; set => Set(ref _latestVerXmlUrl, value, nameof(LatestVerXmlUrl)); }
    public UpdateFindStatus Status { get => _status; private set => Set(ref _status, value, nameof(Status)); }
    public string ErrMsg { get => _errMsg; private set => Set(ref _errMsg, value, nameof(ErrMsg)); }
    public string DownloadUrl { get => _downloadUrl; private set => Set(ref _downloadUrl, value, nameof(DownloadUrl)); }
    public Version VerLatest { get => _verLatest; private set => Set(ref _verLatest, value, nameof(VerLatest)); }
    public string LatestVerDesc { get => _latestVerDesc; private set => Set(ref _latestVerDesc, value, nameof(LatestVerDesc)); }
    public bool NewerVersionFound { get => _newerVersionFound; private set => Set(ref _newerVersionFound, value, nameof(NewerVersionFound)); }

    public event FinishedUpdateCheckEventHandler FinishedCheckForUpdates;
    public event PropertyChangedEventHandler PropertyChanged;

    public void CheckForUpdateNow()
    {
      Status = UpdateFindStatus.CheckingForUpdates;
      WebClient client = new WebClient();
      client.DownloadStringCompleted += (s, e) =>
      {
        // Each check uses its own WebClient, which is freed once its one download ends.
        client.Dispose();
        // Result is read only when Error is null, because reading it after a failed download
        // throws.
        Finish(e.Error, e.Error == null ? e.Result : null);
      };
      try
      {
        // A missing or malformed LatestVerXmlUrl makes the Uri constructor throw here; Finish then
        // runs at once on the calling thread, so the finished event still fires.
        client.DownloadStringAsync(new Uri(LatestVerXmlUrl));
      }
      catch (Exception ex)
      {
        Finish(ex, null);
      }
    }

    private void Finish(Exception error, string xml)
    {
      try
      {
        // A download error is rethrown so it shares the catch below with parse errors and leaves
        // its message in ErrMsg.
        if (error != null)
          throw error;
        XElement root = XDocument.Parse(xml).Root;
        // A missing Version element casts to null and makes the constructor throw, which ends as
        // CompletedWithError.
        VerLatest = new Version((string)root.Element("Version"));
        LatestVerDesc = (string)root.Element("Description") ?? string.Empty;
        string url = (string)root.Element("DownloadUrl");
        DownloadUrl = string.IsNullOrWhiteSpace(url) ? DefaultPageLink : url;
        NewerVersionFound = VerLatest > VerCur;
        Status = UpdateFindStatus.CompletedOk;
      }
      catch (Exception ex)
      {
        ErrMsg = ex.Message;
        Status = UpdateFindStatus.CompletedWithError;
      }

      // Raised on success and on failure alike; listeners read the details from the properties.
      FinishedCheckForUpdates?.Invoke(this, new FinishedUpdateCheckEventArgs { UpdateCheckCompletedOK = Status == UpdateFindStatus.CompletedOk });
    }

    private void Set<T>(ref T field, T value, string propName)
    {
      // Equal values raise nothing, so setting Status to the value it already has notifies no one.
      if (EqualityComparer<T>.Default.Equals(field, value))
        return;
      field = value;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
    }
  }
}
