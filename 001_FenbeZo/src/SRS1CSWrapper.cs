/*
 * Exposes cubic spline, linear and slope-defined Hermite interpolation, each for one or many input
 * values, by forwarding every call through reflection to static methods of a separately loaded
 * assembly. Each public method first calls InitAssembly. On its first successful attempt,
 * InitAssembly loads SRS1CS.dll from beside this assembly or, failing that, rebuilds the assembly
 * bytes from SRS1CS.sdl, then caches six MethodInfo objects and the library's VarResult type in
 * static fields. Problems are recorded in _globalError and handed back in a result's Error text
 * instead of being thrown. Library results are turned into the local VarResult struct by parsing
 * their ToString text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FenbeZo
{
    public static class SRS1CSWrapper
    {
        public static void Cubic_Spline(double[] sourceData_x, double[] sourceData_y, double[] inputVal, out VarResult[] result)
        {
            InitAssembly();
            if (!AssemReadOK.HasValue || !AssemReadOK.Value)
            {
                // On failure the array holds a single error entry whatever the number of inputs,
                // so results cannot be matched to inputs by index.
                result = new VarResult[] { new VarResult() { Error = string.IsNullOrWhiteSpace(_globalError) ? "Functions not initialized" : _globalError } };
                return;
            }

            // The last slot stands for the library method's out parameter. MethodInfo.Invoke
            // writes the out value back into this array, which is why index 3 is read afterwards.
            object[] analysisFuncParms = new object[] { sourceData_x, sourceData_y, inputVal, null };

            // Exceptions thrown by the library method are not caught here; Invoke passes them on
            // wrapped in a TargetInvocationException.
            _miCubic_Spline_ptsMulti.Invoke(null, analysisFuncParms);

            result = ConvertToLocalVarResultTypeArr(analysisFuncParms[3]);
        }

        public static void Cubic_Spline(double[] sourceData_x, double[] sourceData_y, double inputVal, out VarResult result)
        {
            InitAssembly();
            if (!AssemReadOK.HasValue || !AssemReadOK.Value)
            {
                result = new VarResult() { Error = string.IsNullOrWhiteSpace(_globalError) ? "Functions not initialized" : _globalError };
                return;
            }

            object[] analysisFuncParms = new object[] { sourceData_x, sourceData_y, inputVal, null };

            _miCubic_Spline_ptsOne.Invoke(null, analysisFuncParms);

            result = ConvertToLocalVarResultType(analysisFuncParms[3]);
        }

        public static void Linear_Interp(double[] sourceData_x, double[] sourceData_y, double[] inputVal, out VarResult[] result)
        {
            InitAssembly();
            if (!AssemReadOK.HasValue || !AssemReadOK.Value)
            {
                result = new VarResult[] { new VarResult() { Error = string.IsNullOrWhiteSpace(_globalError) ? "Functions not initialized" : _globalError } };
                return;
            }

            object[] analysisFuncParms = new object[] { sourceData_x, sourceData_y, inputVal, null };

            _miLinear_Interp_ptsMulti.Invoke(null, analysisFuncParms);

            result = ConvertToLocalVarResultTypeArr(analysisFuncParms[3]);
        }

        public static void Linear_Interp(double[] sourceData_x, double[] sourceData_y, double inputVal, out VarResult result)
        {
            InitAssembly();
            if (!AssemReadOK.HasValue || !AssemReadOK.Value)
            {
                result = new VarResult() { Error = string.IsNullOrWhiteSpace(_globalError) ? "Functions not initialized" : _globalError };
                return;
            }

            object[] analysisFuncParms = new object[] { sourceData_x, sourceData_y, inputVal, null };

            _miLinear_Interp_ptsOne.Invoke(null, analysisFuncParms);

            result = ConvertToLocalVarResultType(analysisFuncParms[3]);
        }

        /// <summary>
        /// Passes slopeSplineType and endPointCalc through unchanged and returns the library's code
        /// cast to InterpError. If initialization failed, it returns ErrorCalculatingCubicSpline
        /// and puts the reason in results.
        /// </summary>
        public static InterpError SlopeDefinedHermite_Spline(double[] sourceData_x, double[] sourceData_y, double[] inputVals, SlopeSplineType slopeSplineType, out VarResult[] results, EndPointCalc endPointCalc = EndPointCalc.Extend)
        {
            InitAssembly();
            if (!AssemReadOK.HasValue || !AssemReadOK.Value)
            {
                results = new VarResult[] { new VarResult() { Error = string.IsNullOrWhiteSpace(_globalError) ? "Functions not initialized" : _globalError } };
                return InterpError.ErrorCalculatingCubicSpline;
            }

            // Here the out slot is index 4, between slopeSplineType and endPointCalc, matching the
            // signature that LoadMethodInfos selects.
            object[] analysisFuncParms = new object[] { sourceData_x, sourceData_y, inputVals, slopeSplineType, null, endPointCalc };

            InterpError ret = (InterpError)_miSlopeDefinedHermite_Spline_ptsMulti.Invoke(null, analysisFuncParms);

            results = ConvertToLocalVarResultTypeArr(analysisFuncParms[4]);

            return ret;
        }

        /// <summary>
        /// This single-value form discards the library's return code, so a problem shows only in
        /// result.Error.
        /// </summary>
        public static void SlopeDefinedHermite_Spline(double[] sourceData_x, double[] sourceData_y, double inputVal, SlopeSplineType slopeSplineType, out VarResult result, EndPointCalc endPointCalc = EndPointCalc.Extend)
        {
            InitAssembly();
            if (!AssemReadOK.HasValue || !AssemReadOK.Value)
            {
                result = new VarResult() { Error = string.IsNullOrWhiteSpace(_globalError) ? "Functions not initialized" : _globalError };
                return;
            }

            object[] analysisFuncParms = new object[] { sourceData_x, sourceData_y, inputVal, slopeSplineType, null, endPointCalc };

            _miSlopeDefinedHermite_Spline_ptsOne.Invoke(null, analysisFuncParms);

            result = ConvertToLocalVarResultType(analysisFuncParms[4]);
        }

        #region Private Methods

        /// <summary>
        /// File names probed in the executing assembly's folders, and the name endings used to find
        /// the function class and the result type.
        /// </summary>
        private static string _dllFilename = "SRS1CS.dll";
        private static string _sdlFilename = "SRS1CS.sdl";
        private static string _classNameFunc = "SRS1CSFunc";
        private static string _classVarResult = "VarResult";

        private static Assembly _assem = null;
        /// <summary>
        /// An empty value means no error has been recorded. Together with _assem, this is the state
        /// that AssemReadOK reads.
        /// </summary>
        private static string _globalError = string.Empty;
        private static Type _typeVarResultCS = null;
        private static MethodInfo _miCubic_Spline_ptsOne = null;
        private static MethodInfo _miCubic_Spline_ptsMulti = null;
        private static MethodInfo _miLinear_Interp_ptsOne = null;
        private static MethodInfo _miLinear_Interp_ptsMulti = null;
        private static MethodInfo _miSlopeDefinedHermite_Spline_ptsOne = null;
        private static MethodInfo _miSlopeDefinedHermite_Spline_ptsMulti = null;

        /// <summary>
        /// Three states: null while no assembly is loaded (InitAssembly will try again), true when
        /// one is loaded and no error is recorded, and false otherwise. When an error is recorded
        /// and the method lookups are incomplete, the stored text is replaced by a generic message,
        /// so callers see that message instead.
        /// </summary>
        private static bool? AssemReadOK
        {
            get
            {
                bool? rtn = null;
                if (_assem != null)
                {
                    rtn = string.IsNullOrWhiteSpace(_globalError);
                }

                if (rtn.HasValue && !rtn.Value && !MethodInfosSet)
                {
                    rtn = false;
                    _globalError = "Error reading functions.  Unable to continue.";
                }

                return rtn;
            }
        }

        /// <summary>
        /// True only when all six methods and the result type were found.
        /// </summary>
        private static bool MethodInfosSet
        {
            get
            {
                return _miCubic_Spline_ptsOne != null && _miCubic_Spline_ptsMulti != null && _miLinear_Interp_ptsOne != null && 
                    _miLinear_Interp_ptsMulti != null && _miSlopeDefinedHermite_Spline_ptsOne != null && _miSlopeDefinedHermite_Spline_ptsMulti != null && _typeVarResultCS != null;
            }
        }

        /// <summary>
        /// Does its work only while AssemReadOK is null, that is while _assem is null. A missing
        /// file or a failed load leaves _assem null, so the next public call searches again.
        /// Meanwhile the public methods report the stored _globalError.
        /// </summary>
        private static void InitAssembly()
        {
            if (!AssemReadOK.HasValue)
            {
                try
                {
                    // Two candidate folders: the one from the assembly's Location and the one from
                    // its CodeBase URI. For each file the Location folder is preferred.
                    string appFolderPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    string sdllPathAppPath = Path.Combine(appFolderPath, _dllFilename);

                    string sSdlPathAppPath = Path.Combine(appFolderPath, _sdlFilename);

                    string appCodeFolderPath = Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);

                    string sdllPathAppCode = Path.Combine(appCodeFolderPath, _dllFilename);
                    string sSdlPathAppCode = Path.Combine(appCodeFolderPath, _sdlFilename);

                    // If a file is not in the Location folder, the CodeBase path is taken even
                    // when nothing exists there. The File.Exists checks below decide the branch,
                    // and a DLL found in either folder wins over the .sdl file.
                    string sdllToUse = File.Exists(sdllPathAppPath) ? sdllPathAppPath : sdllPathAppCode;
                    string sSdlToUse = File.Exists(sSdlPathAppPath) ? sSdlPathAppPath : sSdlPathAppCode;

                    Assembly assem = null;
                    if (File.Exists(sdllToUse))
                    {
                        try
                        {
                            assem = Assembly.LoadFrom(sdllToUse);
                            if (assem == null)
                            {
                                _globalError = string.Format("File load failed missing ({0}).  Try reinstalling software.", sdllToUse);
                            }
                        }
                        catch (Exception ex)
                        {
                            _globalError = string.Format("File load failed missing ({0} - {1}).  Try reinstalling software.", sdllToUse, ex.Message);
                        }
                       
                    }
                    else if (File.Exists(sSdlToUse))
                    {
                        // The first 512 bytes are a header, and the remaining payload is
                        // transformed byte by byte into the raw assembly image.
                        byte[] fileBts = null;
                        try
                        {
                            fileBts = File.ReadAllBytes(sSdlToUse);
                        }
                        catch (Exception ex)
                        {
                            _globalError = string.Format("Failed to load support file [{0}] - {1}).", sSdlToUse, ex.Message);
                        }

                        if (fileBts == null || fileBts.Length <= 512)
                        {
                            _globalError = string.Format("Failed to load support file [{0}].", sSdlToUse);
                        }

                        byte[] xorBytes = new byte[fileBts.Length - 512];
                        // The lookup table is the byte at each even header offset 0, 2, …, 510.
                        // Its 256 entries let any payload byte serve as an index; the odd header
                        // bytes are not read.
                        byte[] charsToUse = new byte[256];
                        for (int i = 0; i < 256; i++)
                        {
                            charsToUse[i] = fileBts[2 * i];
                        }

                        byte prevBt = 0;
                        byte xorBt = 0;
                        // Each payload byte is looked up in the table, and the output byte is that
                        // entry minus the previous entry, wrapped into 0..255; the previous entry
                        // starts at 0. With invented entries 10 then 7, the outputs are 10 and 7 -
                        // 10 + 256 = 253.
                        for (int i = 0; i < fileBts.Length - 512; i++)
                        {
                            int diff = charsToUse[fileBts[512 + i]] - prevBt;
                            xorBt = Convert.ToByte((diff < 0) ? (diff + 256) : diff);
                            xorBytes[i] = xorBt;
                            prevBt = charsToUse[fileBts[512 + i]];
                        }

                        try
                        {
                            // Loads the rebuilt image from memory without writing it to disk.
                            assem = System.Reflection.Assembly.Load(xorBytes);
                            if (assem == null)
                            {
                                _globalError = string.Format("Failed to load support file");
                            }
                        }
                        catch (Exception ex)
                        {
                            _globalError = string.Format("Failed to load support file ({0}) - {1}", sSdlToUse, ex.Message);
                        }

                    }
                    else
                    {
                        // Neither file exists in either folder; the message names the .sdl path.
                        _globalError = string.Format("File missing ({0}).  Try reinstalling software.", sSdlToUse);
                        return;
                    }

                    // Stored before the lookups because LoadMethodInfos and LoadTypes read _assem.
                    // Once it is non-null, AssemReadOK has a value and later calls skip loading.
                    _assem = assem;

                    // Methods are looked up before the result type. If the method lookup fails,
                    // the type is never looked up.
                    bool methodInfoOK = LoadMethodInfos();
                    if (!methodInfoOK)
                    {
                        _globalError = "Error retrieving functions from support file";
                        return;
                    }

                    bool typesOK = LoadTypes();
                    if (!typesOK)
                    {
                        _globalError = "Error retrieving types from support file";
                    }


                }
                catch (Exception ex)
                {
                    // Any other exception, including one thrown during the lookups, becomes the
                    // recorded error.
                    _globalError = string.Format("Error loading support file ({0})", ex.Message);
                }

            }
        }

        private static bool LoadTypes()
        {
            if (_assem == null)
            {
                return false;
            }

            // Takes the first type, in GetTypes order, whose simple name ends with "VarResult".
            // ConvertToType later checks returned objects against it.
            Type typeClassCS = _assem.GetTypes().FirstOrDefault(t => t.Name.EndsWith(_classVarResult));
            if (typeClassCS == null)
            {
                return false;
            }

            _typeVarResultCS = typeClassCS;

            return true;
        }

        private static bool LoadMethodInfos()
        {
            if (_assem == null)
            {
                return false;
            }

            // The function class is the first type whose simple name ends with "SRS1CSFunc"; only
            // its public static methods are searched.
            Type typeClassCS = _assem.GetTypes().FirstOrDefault(t => t.Name.EndsWith(_classNameFunc));
            if (typeClassCS == null)
            {
                return false;
            }

            MethodInfo[] allMethods = typeClassCS.GetMethods(BindingFlags.Public | BindingFlags.Static);
            MethodInfo cubic_Spline_one = null;
            MethodInfo cubic_Spline_multi = null;
            MethodInfo linear_Interp_one = null;
            MethodInfo linear_Interp_multi = null;
            MethodInfo slopeDefinedHermite_Spline_one = null;
            MethodInfo slopeDefinedHermite_Spline_multi = null;

            // Overloads share a name and are told apart by the name of the parameter at index 3
            // (index 4 for the Hermite spline). "result" marks the single-value form and "results"
            // the array form.
            cubic_Spline_one = allMethods.FirstOrDefault(m => m.Name == "Cubic_Spline" && m.GetParameters().Length >= 3 && m.GetParameters()[3].Name == "result");
            if (cubic_Spline_one == null)
            {
                return false;
            }

            cubic_Spline_multi = allMethods.FirstOrDefault(m => m.Name == "Cubic_Spline" && m.GetParameters().Length >= 3 && m.GetParameters()[3].Name == "results");
            if (cubic_Spline_multi == null)
            {
                return false;
            }

            linear_Interp_one = allMethods.FirstOrDefault(m => m.Name == "Linear_Interp" && m.GetParameters().Length >= 3 && m.GetParameters()[3].Name == "result");
            if (linear_Interp_one == null)
            {
                return false;
            }

            linear_Interp_multi = allMethods.FirstOrDefault(m => m.Name == "Linear_Interp" && m.GetParameters().Length >= 3 && m.GetParameters()[3].Name == "results");
            if (linear_Interp_multi == null)
            {
                return false;
            }

            slopeDefinedHermite_Spline_one = allMethods.FirstOrDefault(m => m.Name == "SlopeDefinedHermite_Spline" && m.GetParameters().Length >= 4 && m.GetParameters()[4].Name == "result");
            if (slopeDefinedHermite_Spline_one == null)
            {
                return false;
            }

            slopeDefinedHermite_Spline_multi = allMethods.FirstOrDefault(m => m.Name == "SlopeDefinedHermite_Spline" && m.GetParameters().Length >= 4 && m.GetParameters()[4].Name == "results");
            if (slopeDefinedHermite_Spline_multi == null)
            {
                return false;
            }

            // Fields are assigned only after all six were found, so a partial match leaves every
            // field null and MethodInfosSet false.
            _miCubic_Spline_ptsOne = cubic_Spline_one;
            _miCubic_Spline_ptsMulti = cubic_Spline_multi;
            _miLinear_Interp_ptsOne = linear_Interp_one;
            _miLinear_Interp_ptsMulti = linear_Interp_multi;
            _miSlopeDefinedHermite_Spline_ptsOne = slopeDefinedHermite_Spline_one;
            _miSlopeDefinedHermite_Spline_ptsMulti = slopeDefinedHermite_Spline_multi;

            return true;
        }

        /// <summary>
        /// Checks that the out value has the library's VarResult type, then rebuilds a local
        /// VarResult from its ToString text. Any failure, including a parse error, comes back as a
        /// VarResult with only Error set.
        /// </summary>
        private static VarResult ConvertToLocalVarResultType(object objToConvert)
        {
            try
            {
                bool convertedOK = false;
                string convertError = string.Empty;
                object objToRet = ConvertToType(objToConvert, _typeVarResultCS, ref convertedOK, ref convertError);
                if (!convertedOK)
                {
                    return new VarResult() { Error = convertError };
                }

                return new VarResult(objToRet.ToString());
            }
            catch (Exception ex)
            {
                return new VarResult() { Error = string.Format("Error converting to VarResult [{0}]", ex.Message) };
            }
        }

        private static VarResult[] ConvertToLocalVarResultTypeArr(object objToConvertArr)
        {
            try
            {
                bool convertedOK = false;
                string convertError = string.Empty;
                // The out value must be an array of the library's VarResult type.
                object objs = ConvertToType(objToConvertArr, _typeVarResultCS, ref convertedOK, ref convertError, sourceIsArr: true);
                if (!convertedOK)
                {
                    return new VarResult[] { new VarResult() { Error = string.IsNullOrWhiteSpace(convertError) ? "Error converting VarResult2" : convertError } };
                }


                List<VarResult> rtn = new List<VarResult>();
                // Each element becomes one local VarResult, in order, through its ToString text. A
                // number that fails to parse throws, and the catch below replaces the whole array
                // with one error entry.
                foreach (dynamic oneObj in (Array)objs)
                {
                    rtn.Add(new VarResult(oneObj.ToString()));
                }

                return rtn.ToArray();
            }
            catch (Exception ex)
            {
                return new VarResult[] { new VarResult() { Error = string.Format("Error converting to VarResult [{0}]", ex.Message) } };
            }
        }

        /// <summary>
        /// Returns objToConvert when it already has typeToConvertTo, or that type's array type when
        /// sourceIsArr is set. Success is reported through convertedOK and the reason through
        /// convertError. A null object or null type fails at once.
        /// </summary>
        private static object ConvertToType(object objToConvert, Type typeToConvertTo, ref bool convertedOK, ref string convertError, bool sourceIsArr = false)
        {
            object objRet = null;
            if (typeToConvertTo == null)
            {
                convertedOK = false;
                convertError = "Error(NullValueToConvertTo)";
                return null;
            }

            Type typeToUse = null;
            if (objToConvert == null)
            {
                convertedOK = false;
                convertError = "Error(NullValueToConvert)";
                return null;
            }

            try
            {
                typeToUse = sourceIsArr ? typeToConvertTo.MakeArrayType() : typeToConvertTo;
                // For objects that do not implement IConvertible, Convert.ChangeType succeeds only
                // when the object already has the requested type and throws otherwise, so here it
                // acts as a type check.
                objRet = Convert.ChangeType(objToConvert, typeToUse);
            }
            catch (Exception ex)
            {
                convertedOK = false;
                convertError = "Error(ConvertError->" + ex.Message + ")";
                return null;
            }

            if (typeToUse == null)
            {
                convertError = "TypeErrorDuringConvert";
            }
            else if (objRet.GetType().ToString() != typeToUse.ToString())
            {
                // A runtime type whose full name differs from the requested one also fails the
                // conversion.
                convertError = "TypeConvertIncorrect";
            }

            // Success depends solely on convertError being empty; on failure null is returned.
            convertedOK = string.IsNullOrWhiteSpace(convertError);
            if (!convertedOK)
            {
                return null;
            }

            return objRet;
        }

        #endregion
    }

    /// <summary>
    /// Local copy of a library result: Val holds the value and Error the message. A default
    /// instance has Val 0 and Error null, and every failure path in the wrapper sets Error with Val
    /// left at 0.
    /// </summary>
    public struct VarResult
    {
        /// <summary>
        /// Parses the "value|error" text. "3.25|" gives Val 3.25 and an empty Error.
        /// </summary>
        public VarResult(string sVals)
        {
            var splitVals = sVals.Split(new string[] { "|" }, StringSplitOptions.None);
            // Anything other than exactly one separator is rejected, so an error text that itself
            // contains "|" turns the whole result into a generic error.
            if (splitVals == null || splitVals.Length != 2)
            {
                Val = 0;
                Error = "Error converting VarResult";
                return;
            }

            // double.Parse uses the current culture and throws on non-numeric text; the converters
            // above catch that and return it as Error.
            Val = double.Parse(splitVals[0]);
            Error = splitVals[1];
        }

        public double Val;
        public string Error;
    }

}
