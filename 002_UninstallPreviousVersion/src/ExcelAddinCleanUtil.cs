/*
 * Finds which Office versions in the current user's registry have an Excel key, then removes an
 * automation add-in from the Excel Options values of one given version. GetExcelVersionsInstalled
 * returns version strings such as "16.0". RemoveAutomationAddin takes each of those strings back
 * and builds the path Software\Microsoft\Office\{version}\Excel\Options under HKEY_CURRENT_USER.
 * Both methods read HKEY_CURRENT_USER in the default registry view, and the only thing they share
 * is the "OPEN" prefix field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace UninstallPreviousVersion
{
    public class ExcelAddinCleanUtil
    {
        /// <summary>
        /// Only value names that begin with this prefix, such as OPEN or OPEN1, are checked for the
        /// add-in name.
        /// </summary>
        private readonly string _CAutomationAddinKeyBaseName = "OPEN";

        public List<string> GetExcelVersionsInstalled(RegistryView view)
        {
            string configParentKey = @"Software\Microsoft\Office";

            var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view);

            List<string> retval = new List<string>();

            try
            {
                using (var parentKey = baseKey.OpenSubKey(configParentKey, false))
                {
                    // Only subkey names that parse as a number count as versions. With subkeys
                    // "15.0", "16.0" and "Common", "Common" is skipped, and "16.0" is kept only if
                    // it holds an Excel subkey. The original string is added, not the parsed
                    // number.
                    foreach (string curVerAsString in parentKey.GetSubKeyNames())
                    {
                        double curVerNumericValue = 0.0;
                        if (double.TryParse(curVerAsString, out curVerNumericValue))
                        {
                            // A failure while reading one version's key is swallowed, so that
                            // version is left out and the scan goes on.
                            try
                            {
                                // The using statement has no braces, so it covers the following if
                                // block and disposes the version key after it.
                                using (var curVerAsOfficeVer = parentKey.OpenSubKey(curVerAsString))

                                if (curVerAsOfficeVer != null)
                                {
                                    // The Excel subkey name is matched ignoring case.
                                    string isExcelInstalledFound = (curVerAsOfficeVer.GetSubKeyNames().FirstOrDefault(k => string.Compare(k, "Excel", true) == 0));

                                    if (!string.IsNullOrWhiteSpace(isExcelInstalledFound))
                                    {
                                        retval.Add(curVerAsString);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
                //couldn't open the key so the user probably hasn't set automation add-ins before - just return a blank list
            }

            // The list is never null: it is empty or partial when the Office key or a version key
            // can't be read.
            return retval;
        }

        /// <summary>
        /// Try and remove the given automation add-in for the given Excel version
        /// </summary>
        /// <param name="xlVer">Version of Excel to remove from</param>
        /// <param name="addinName">Automation add-in to remove</param>
        /// <param name="error">Output error string</param>
        /// <returns>True on success, false on error</returns>
        public bool RemoveAutomationAddin(string xlVer, string addinName, ref string error)
        {
            RegistryView view = RegistryView.Default;
            string configParentKey = @"Software\Microsoft\Office";
            string configKeyName = @"Excel\Options";
            // For xlVer "16.0" this gives Software\Microsoft\Office\16.0\Excel\Options.
            string automationKeyPath = $"{configParentKey}\\{xlVer}\\{configKeyName}";


            try
            {
                using (var parentKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view))
                {
                    // The key is opened writable because matching values are deleted from it.
                    using (var configKey = parentKey.OpenSubKey(automationKeyPath, true))
                    {
                        if (configKey == null)
                        {
                            Console.WriteLine($"Key is null");
                        }

                        Console.WriteLine("Key being checked is " + configKey.ToString());
                        string[] existingKeyNames = configKey.GetValueNames();
                        for (int i = 0; i < existingKeyNames.Length; i++)
                        {
                            string curKeyName = existingKeyNames[i];
                            Console.WriteLine($"checking key [{xlVer}][{curKeyName}]");
                            if (curKeyName.StartsWith(_CAutomationAddinKeyBaseName))
                            {
                                // The value data is matched with a case-sensitive substring test,
                                // so the add-in name only has to appear somewhere inside the
                                // stored text.
                                if (((string)configKey.GetValue(curKeyName)).Contains(addinName))
                                {
                                    //if it contains part of the add-in name then remove it
                                    string deleteError = string.Empty;
                                    try
                                    {
                                        Console.WriteLine($"Deleting key [{configKey.ToString()}] --> value[{curKeyName}]");
                                        configKey.DeleteValue(curKeyName);
                                    }
                                    catch (Exception deleteEx)
                                    {
                                        deleteError = deleteEx.Message;
                                    }

                                    // Success is judged by reading the value names again, not by
                                    // whether the delete call threw. If the exact name is still
                                    // there, the captured delete message goes into error.
                                    if (!string.IsNullOrWhiteSpace(configKey.GetValueNames().FirstOrDefault(k => string.Compare(k, curKeyName) == 0)))
                                    {
                                        error = $"Failed to remove key for {xlVer} [{deleteError}]";
                                        return false;                                            
                                    }

                                    Console.WriteLine("Deleted value OK");
                                    // Only the first matching value is removed; the method returns
                                    // without looking at any later OPEN values.
                                    return true;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            // Reached after an exception, or when no OPEN value mentions the add-in. In the second
            // case error keeps whatever it held before.
            return false;
        }
    }
}
