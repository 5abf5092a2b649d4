/*
 * Declares an internal class whose only member is a constructor taking an app name, version and
 * two URLs, with an empty body.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows;
using Tools = Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Windows.Interop;

namespace FenbeZo
{
    internal class VMUpdateChecker
    {
        public VMUpdateChecker(string appName, Version curVer, string manualDownloadUrl, string updateInfoXmlUrl)
        {
        }
    }
}
