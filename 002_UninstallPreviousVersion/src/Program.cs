/*
 * Console entry point that cleans up an earlier add-in installation in up to three stages, chosen
 * by the task name in the first argument. The stages are COM unregistration of the old assembly,
 * removal of the Excel automation add-in entry for each installed Excel version, and uninstall of
 * the old Windows Installer product. They run in that order, and the first failure sets its own
 * exit code and returns, so later stages are skipped. Main sets the task data (class ID, add-in
 * name, product code) and passes it to RegInstallUtil, ExcelAddinCleanUtil and MsiWrapper, which
 * share one error string by ref.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UninstallPreviousVersion
{
    class Program
    {
        static void Main(string[] args)
        {
            WriteDesktopMsg($"{DateTime.Now} - {Path.GetFileName(Assembly.GetExecutingAssembly().CodeBase)}");
            // Without a task name the program exits with code 1 before any stage runs.
            if (args == null || args.Length < 1)
            {
                WriteDesktopMsg("no args passed in");
                Console.WriteLine("No arguments passed in");
                Environment.ExitCode = 1;
                return;
            }

            WriteDesktopMsg($"Arg passed in: {args[0]}");

            // The handler is attached only after the argument check, so only failures from this
            // point on reach it.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Console.WriteLine($"Task-->{args[0]}");

            string classIdNeedingUninstall = "";
            bool? is32Bit = null;

            string assemCodeBasePath = "";
            string assemErrorMsg = string.Empty;

            string previousExcelAddinName = "";

            string previousMSProdId = "";

            // Each flag turns on one stage. All three stay false for an unrecognised task name, so
            // every stage prints that it isn't needed and the run ends with exit code 0.
            bool clean_unnecessary_unregasm = false;
            bool clean_unnecessary_clearxla = false;
            bool clean_unnecessary_installer = false;

            // Task names are compared ordinally, so the case must match exactly.
            if (string.Compare(args[0], "FenbeZo20RemoveAll", StringComparison.Ordinal) == 0)
            {
                clean_unnecessary_unregasm = true;
                clean_unnecessary_clearxla = true;
                clean_unnecessary_installer = true;

                classIdNeedingUninstall = @"{BF31ADB8-19BF-49E2-8DA5-416ED782493E}";
                // Makes GetCodeBase read the 32-bit registry view of the classes root.
                is32Bit = true;

                previousExcelAddinName = "FenbeZo.Functions";

                previousMSProdId = "{298841B2-F28A-4AEF-9F10-2505B3D6993E}";
            }
            else if (string.Compare(args[0], "FenbeZo25RemoveAutoAddin", StringComparison.Ordinal) == 0)
            {
                // This task only clears the Excel automation add-in entry. Its class ID and
                // product code are set, but the stages that would use them stay off.
                clean_unnecessary_unregasm = false;
                clean_unnecessary_clearxla = true;
                clean_unnecessary_installer = false;
                
                classIdNeedingUninstall = @"{E4F3E550-A1CD-4FE1-90C6-2FE791B79D91}";
                is32Bit = true;
                
                previousExcelAddinName = "FenbeZo.Functions25";
                
                previousMSProdId = "{56551570-2661-493E-8537-EE6EE9E47561}";
            }
            else if (string.Compare(args[0], "Nothing", StringComparison.Ordinal) == 0)
            {
                Console.WriteLine("Nothing needs to be done");
                Environment.ExitCode = 0;
                return;
            }

            //---------------------
            //uninstall the old add-in - only if it's actually needed
            if (clean_unnecessary_unregasm)
            {
                RegInstallUtil regUtil = new RegInstallUtil();

                if(string.IsNullOrWhiteSpace(previousExcelAddinName))
                {
                    Console.WriteLine("No clsid to unregasm");
                }
                else
                {
                    // An empty codebase means the CLSID registration couldn't be read, which ends
                    // the run with code 100.
                    assemCodeBasePath = regUtil.GetCodeBase(classIdNeedingUninstall, is32Bit, ref assemErrorMsg);

                    if (string.IsNullOrWhiteSpace(assemCodeBasePath))
                    {
                        Console.WriteLine("Error retrieving codebase " + assemErrorMsg);
                        Environment.ExitCode = 100;
                        return;
                    }

                    Assembly assem = regUtil.GetAssembly(false, assemCodeBasePath, ref assemErrorMsg);

                    if (assem == null)
                    {
                        Console.WriteLine($"Error getting assembly to unregasm it [{assemErrorMsg}]");
                        Environment.ExitCode = 110;
                        return;
                    }

                    // Unregistering needs the loaded assembly, and loading needs the codebase, so
                    // these calls must happen in this order. Each failure has its own exit code:
                    // 100, 110 or 120.
                    if (!regUtil.RunUnRegasm(assem, ref assemErrorMsg))
                    {
                        Console.WriteLine($"Error running unregasm on assembly [{assemErrorMsg}]");
                        Environment.ExitCode = 120;
                        return;
                    }

                    Console.WriteLine($"Assembly unregistered OK");
                }
            }
            else
            {
                Console.WriteLine($"No assembly unregistration needed");
            }

            //--------------------
            //clear out the excel addin
            if (clean_unnecessary_clearxla)
            {
                if (string.IsNullOrWhiteSpace(previousExcelAddinName))
                {
                    Console.WriteLine($"No automation add-ins given to remove");
                }
                else
                {
                    var excelAddinCleanUtil = new ExcelAddinCleanUtil();
                    // Uses the same default registry view that RemoveAutomationAddin opens, so the
                    // listed versions are looked up in the same view.
                    List<string> versionsOfExcelInstalled = excelAddinCleanUtil.GetExcelVersionsInstalled(Microsoft.Win32.RegistryView.Default);

                    if (versionsOfExcelInstalled == null)
                    {
                        Console.WriteLine($"Error getting Excel versions");
                    }
                    else
                    {
                        //remove any add-in names that relate to previous versions
                        foreach (string curExcelVerAsString in versionsOfExcelInstalled)
                        {
                            // Any version where removal returns false stops the run with code 150,
                            // and later versions are left untouched. This includes a version whose
                            // Options key has no OPEN value naming the add-in.
                            if (!excelAddinCleanUtil.RemoveAutomationAddin(curExcelVerAsString, previousExcelAddinName, ref assemErrorMsg))
                            {
                                Console.WriteLine($"Error cleaning excel version [{curExcelVerAsString}] - [{assemErrorMsg}]");
                                Environment.ExitCode = 150;
                                return;
                            }

                            Console.WriteLine($"Excel automation add-in cleaned OK [{curExcelVerAsString}]");
                        }
                    }

                    Console.WriteLine($"Completed Excel automation Add-in clean");

                }
            }
            else
            {
                Console.WriteLine($"No Excel automation Add-in clean needed");
            }

            //---------
            //uninstall via MSI Installer
            if (clean_unnecessary_installer)
            {
                var productStrBuilder = new StringBuilder();
                // The product code is trimmed and wrapped in braces where they are missing.
                // "298841B2-..." becomes "{298841B2-...}", while an already braced code stays as
                // it is.
                previousMSProdId = previousMSProdId.Trim();
                if (!previousMSProdId.StartsWith("{"))
                {
                    productStrBuilder.Append("{");
                }

                productStrBuilder.Append(previousMSProdId);

                if (!previousMSProdId.EndsWith("}"))
                {
                    productStrBuilder.Append("}");
                }

                string prodId = productStrBuilder.ToString();

                Console.WriteLine($"ProdIdRaw, ProdId [{previousMSProdId},{prodId}]");

                //uninstall the old product via Windows Installer
                MsiWrapper msiWrapper = new MsiWrapper();
                // DeployAssembly has to succeed before UninstallGivenProduct is called. A deploy
                // failure exits with code 20, and an uninstall failure with code 30.
                if (!msiWrapper.DeployAssembly())
                {
                    Console.WriteLine($"Error deploying - {msiWrapper.ErrorMsg}");
                    Environment.ExitCode = 20;
                    return;
                }

                if (!msiWrapper.UninstallGivenProduct(prodId))
                {
                    Environment.ExitCode = 30;
                    return;
                }

                // ProductFound tells an actual uninstall apart from a product code that wasn't
                // present; both count as success.
                if (msiWrapper.ProductFound)
                {
                    Console.WriteLine("Product uninstalled");
                }
                else
                {
                    Console.WriteLine("Product not found");
                }
            }
            else
            {
                Console.WriteLine($"No full MS-Uninstall needed");
            }

            Console.WriteLine($"----- DONE -----");
            // Exit code 0 is reached only when every enabled stage succeeded.
            Environment.ExitCode = 0;
            WriteDesktopMsg("No problems executing");
            return;
        }

        /// <summary>
        /// Passes the exception message to WriteDesktopMsg, or the object's type name when the
        /// thrown object isn't an Exception; it does not change the exit code.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string errorStr = "";
            if (e.ExceptionObject == null)
            {
                errorStr = "Exception object is null";
            }
            else if (e.ExceptionObject is Exception)
            {
                Exception exception = (Exception)e.ExceptionObject;
                errorStr = exception.Message;
            }
            else
            {
                errorStr = $"Type of e.ExceptionObject is {e.ExceptionObject.GetType().ToString()}";
            }

            WriteDesktopMsg(errorStr);
        }

        public static void WriteDesktopMsg(string msg)
        {
        }

        private static void PauseIfDb()
        {
        }
    }
}
