/*
 * Runs the update finder against a temporary file URL holding a latest-version XML document, for a
 * current version of 3.0.0.0. Each test checks the resulting status, the version found, its
 * description and the download link. The check completes in the background and raises
 * FinishedCheckForUpdates, which the helper waits on before returning the finder.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace FenbeZo.Tests
{
    public class UpdateFinderTests
    {
        /// <summary>
        /// Runs a check against a latest-version XML file holding the given version, or against a
        /// missing file when version is null.
        /// </summary>
        private static UpdateFinder Check(string version, string downloadUrl = "")
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // With version null nothing is written, so the URL names a missing file.
            if (version != null)
                File.WriteAllText(file, "<LatestVersion><Version>" + version + "</Version><Description>New things</Description><DownloadUrl>" + downloadUrl + "</DownloadUrl></LatestVersion>");
            var finder = new UpdateFinder("App", new Version(3, 0, 0, 0), new Uri(file).AbsoluteUri, "https://default.example/");
            var done = new ManualResetEventSlim();
            bool? completedOk = null;
            finder.FinishedCheckForUpdates += (s, e) => { completedOk = e.UpdateCheckCompletedOK; done.Set(); };
            finder.CheckForUpdateNow();
            // Waits up to 20 seconds for the finished event, whose flag must agree with Status.
            Assert.True(done.Wait(20000));
            Assert.Equal(finder.Status == UpdateFindStatus.CompletedOk, completedOk);
            // Deleting a file that was never written does not throw.
            File.Delete(file);
            return finder;
        }

        [Fact]
        public void NewerVersion_IsFound()
        {
            UpdateFinder finder = Check("3.1.0.0", "https://download.example/");
            Assert.Equal(UpdateFindStatus.CompletedOk, finder.Status);
            Assert.True(finder.NewerVersionFound);
            Assert.Equal(new Version(3, 1, 0, 0), finder.VerLatest);
            Assert.Equal("New things", finder.LatestVerDesc);
            Assert.Equal("https://download.example/", finder.DownloadUrl);
        }

        [Fact]
        public void SameVersion_IsNotNewer_AndLinksTheDefaultPage()
        {
            UpdateFinder finder = Check("3.0.0.0");
            Assert.Equal(UpdateFindStatus.CompletedOk, finder.Status);
            Assert.False(finder.NewerVersionFound);
            // The XML's download link is empty, so the default page is used.
            Assert.Equal("https://default.example/", finder.DownloadUrl);
        }

        [Fact]
        public void MissingFile_CompletesWithError()
        {
            UpdateFinder finder = Check(null);
            Assert.Equal(UpdateFindStatus.CompletedWithError, finder.Status);
            Assert.False(string.IsNullOrEmpty(finder.ErrMsg));
        }
    }
}
