/*
 * Reads the CodeBase path of a COM-registered assembly from the classes root registry, loads that
 * assembly, and unregisters its COM types through RegistrationServices. Program calls GetCodeBase,
 * GetAssembly and RunUnRegasm in that order, feeding each result into the next. Each method
 * reports failure through the ref error string.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace UninstallPreviousVersion
{
    public class RegInstallUtil
    {
        //Get the codebase out of the given reg root
        public string GetCodeBase(string classId, bool? is32Bit, ref string error)
        {
            RegistryView view = RegistryView.Default;
            if (is32Bit != null)
            {
                // True picks the 32-bit registry view, false picks the 64-bit one, and null keeps
                // the default view.
                view = (bool)is32Bit ? RegistryView.Registry32 : RegistryView.Registry64;
            }

            var classLocation = $@"CLSID\{FormatClassId(classId)}\InprocServer32";

            var baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view);

            string codeBasePath = string.Empty;

            try
            {
                // If the key is missing, the exception path sets error and the empty string is
                // returned.
                using (var configKey = baseKey.OpenSubKey(classLocation, false))
                {
                    codeBasePath = (string)configKey.GetValue(@"CodeBase");
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return codeBasePath;
        }

        public Assembly GetAssembly(bool readFromGac, string assemPath, ref string error)
        {
            Assembly retval = null;

            if (readFromGac)
            {
                try
                {
                    // Both branches load with Assembly.LoadFrom. A load exception returns null,
                    // with its message placed in error.
                    retval = Assembly.LoadFrom(assemPath);
                }
                catch (Exception relFromGACError)
                {
                    error = relFromGACError.Message;
                    return null;
                }
            }
            else
            {
                try
                {
                    retval = Assembly.LoadFrom(assemPath);
                }
                catch (Exception loadFromexcep)
                {
                    error = loadFromexcep.Message;
                    return null;
                }
            }

            if (retval == null)
            {
                error = "Assembly failed to load";
                return null;
            }

            return retval;
        }

        public bool RunUnRegasm(Assembly assemToUnreg, ref string error)
        {
            try
            {
                RegistrationServices services = new RegistrationServices();
                // Removes the registry entries for the assembly's COM-visible types, as regasm /u
                // does. Any exception turns into a false result.
                services.UnregisterAssembly(assemToUnreg);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }

        private string FormatClassId(string sourceClassId)
        {
            string openStr = @"{";
            string closeStr = @"}";

            // Strips every brace and wraps the rest once, so "{BF31...}" and "BF31..." both give
            // "{BF31...}".
            string guidOnly = sourceClassId.Replace(openStr, "").Replace(closeStr, "");

            return $"{openStr}{guidOnly}{closeStr}";
        }
    }
}
