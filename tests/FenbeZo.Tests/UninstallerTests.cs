/*
 * Runs the previous-version uninstaller as a separate mono process, checking its exit code and
 * printed output for each task name, and calls its registry helpers directly. The tests create the
 * Office Options keys, add-in entries and class key they need under the current user and classes
 * root. They delete them in finally blocks, so a failed assertion leaves none of them behind.
 */
using System.Diagnostics;
using Microsoft.Win32;
using UninstallPreviousVersion;
using Xunit;

namespace FenbeZo.Tests
{
    /// <summary>
    /// The uninstaller run under mono as a user would, and the registry rules it rests on. Keys
    /// written here are the tests' own and are removed again.
    /// </summary>
    public class UninstallerTests
    {
        private const string OfficeKey = @"Software\Microsoft\Office";
        private const string OldClassKey = @"CLSID\{BF31ADB8-19BF-49E2-8DA5-416ED782493E}";

        private static int Run(string args, out string output)
        {
            // The uninstaller's own assembly path goes to mono, quoted for spaces, followed by the
            // task arguments.
            var psi = new ProcessStartInfo("mono", "\"" + typeof(MsiWrapper).Assembly.Location + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // All output is read before waiting for exit, so a full output pipe can't stall
                // the child while the test waits.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        private static RegistryKey Options(string version)
        {
            return Registry.CurrentUser.CreateSubKey(OfficeKey + @"\" + version + @"\Excel\Options");
        }

        [Fact]
        public void Tasks_NoneNothingOrUnknown_ExitAsDocumented()
        {
            // No arguments exit with 1; Nothing and an unknown task both exit with 0, the unknown
            // one after reporting that no add-in clean is needed.
            Assert.Equal(1, Run("", out string output));
            Assert.Contains("No arguments passed in", output);
            Assert.Equal(0, Run("Nothing", out output));
            Assert.Contains("Nothing needs to be done", output);
            Assert.Equal(0, Run("SomethingElse", out output));
            Assert.Contains("No Excel automation Add-in clean needed", output);
            Assert.Contains("----- DONE -----", output);
        }

        [Fact]
        public void RemoveAutoAddinTask_DeletesTheOldEntryOnly()
        {
            using (RegistryKey options = Options("97.0"))
            {
                // The entry naming the earlier class is expected to go, while the other add-in's
                // OPEN1 must stay.
                options.SetValue("OPEN", "/A \"FenbeZo.Functions25\"");
                options.SetValue("OPEN1", "/R \"Other.xlam\"");
            }
            try
            {
                Assert.Equal(0, Run("FenbeZo25RemoveAutoAddin", out string output));
                using (RegistryKey options = Options("97.0"))
                    Assert.Equal(new[] { "OPEN1" }, options.GetValueNames());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(OfficeKey + @"\97.0");
            }
        }

        [Fact]
        public void AddinClean_FindsNumericVersionsWithExcel_AndRemovesOneMatchingEntry()
        {
            using (RegistryKey options = Options("97.0"))
            {
                options.SetValue("OPEN", "/A \"FenbeZo.Functions\"");
                options.SetValue("OPEN2", "/A \"FenbeZo.Functions\"");
            }
            // A non-numeric version with Excel and a numeric version with only Word must both be
            // skipped, leaving 97.0.
            Options("FenbeZoTest").Close();
            Registry.CurrentUser.CreateSubKey(OfficeKey + @"\96.0\Word").Close();
            try
            {
                var util = new ExcelAddinCleanUtil();
                Assert.Equal(new[] { "97.0" }, util.GetExcelVersionsInstalled(RegistryView.Default));

                string error = "";
                // Each call removes one matching entry: the first leaves one of the two, the
                // second removes the last, and the third finds none and returns false.
                Assert.True(util.RemoveAutomationAddin("97.0", "FenbeZo.Functions", ref error));
                using (RegistryKey options = Options("97.0"))
                    Assert.Single(options.GetValueNames());
                Assert.True(util.RemoveAutomationAddin("97.0", "FenbeZo.Functions", ref error));
                Assert.False(util.RemoveAutomationAddin("97.0", "FenbeZo.Functions", ref error));
            }
            finally
            {
                foreach (string key in new[] { "97.0", "96.0", "FenbeZoTest" })
                    Registry.CurrentUser.DeleteSubKeyTree(OfficeKey + @"\" + key);
            }
        }

        [Fact]
        public void RemoveAllTask_ReadsCodeBase_AndStopsAtUnregistrationUnderMono()
        {
            var regUtil = new RegInstallUtil();
            string error = "";
            // Substring(6) drops the CLSID prefix and its separator, leaving the braced GUID; with
            // no such key an empty code base and an error text come back, and the RemoveAll task
            // exits with 100.
            Assert.Equal("", regUtil.GetCodeBase(OldClassKey.Substring(6), true, ref error));
            Assert.NotEqual("", error);
            Assert.Equal(100, Run("FenbeZo20RemoveAll", out string output));

            string codeBase = typeof(ExcelAddinCleanUtil).Assembly.Location;
            using (RegistryKey server = Registry.ClassesRoot.CreateSubKey(OldClassKey + @"\InprocServer32"))
                server.SetValue("CodeBase", codeBase);
            try
            {
                // The GUID without braces finds the same key, so both forms are accepted.
                Assert.Equal(codeBase, regUtil.GetCodeBase("BF31ADB8-19BF-49E2-8DA5-416ED782493E", true, ref error));
                // With a code base found, the task goes on to unregistration, which fails under
                // mono with exit code 120.
                Assert.Equal(120, Run("FenbeZo20RemoveAll", out output));
                Assert.Contains("Error running unregasm", output);
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(OldClassKey);
            }
        }

        [Fact]
        public void DeployAssembly_ExtractsAndLoadsTheInstallerLibrary()
        {
            var msi = new MsiWrapper();
            // DeployAssembly is expected to return true and leave the loaded installer library in
            // WixAssembly, which exposes the Windows Installer ProductInstallation type.
            Assert.True(msi.DeployAssembly());
            Assert.NotNull(msi.WixAssembly.GetType("Microsoft.Deployment.WindowsInstaller.ProductInstallation"));
        }
    }
}
