/*
 * Extracts a Windows Installer assembly embedded as a manifest resource into a new random temp
 * folder, loads it, and then uses it only through reflection to find an installed product by its
 * code and remove it without a UI. DeployAssembly must succeed before UninstallGivenProduct,
 * because that method fails with "Assembly not loaded" while WixAssembly is null. The loaded
 * assembly is cached, so later deploy calls return at once. Failures return false and set
 * ErrorMsg. ProductFound and ProductUninstalled record how far the uninstall got, and ErrorMsg and
 * ProductKeyToUninstall raise PropertyChanged for a bound UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UninstallPreviousVersion
{
  public class MsiWrapper : System.ComponentModel.INotifyPropertyChanged
  {
    private static readonly string _CDeployedWixFilename = "Microsoft.Deployment.WindowsInstaller.dll";
    /// <summary>
    /// With these constants the name is
    /// "UninstallPreviousVersion.files.Microsoft.Deployment.WindowsInstaller.dll". It must match
    /// the embedded resource exactly, or GetManifestResourceStream returns null, CopyTo then
    /// throws, and the failure is reported as "Error extracting assembly".
    /// </summary>
    private static readonly string _CResourceName = $"{nameof(UninstallPreviousVersion)}.files.{_CDeployedWixFilename}";

    private Assembly _wixAssembly;

    /// <summary>
    /// Only DeployAssembly sets this, so a non-null value means the assembly has been extracted and
    /// loaded.
    /// </summary>
    public Assembly WixAssembly
    {
      get => _wixAssembly;
      private set
      {
        _wixAssembly = value;
      }
    }
    public bool DeployAssembly()
    {
      // embedded asssembly goes into the temp directory
      // if the assembly is already loaded, we don't have to redeploy
      if (WixAssembly != null)
        return true;

      // A random subfolder gives each run its own copy, so FileMode.CreateNew below does not fail
      // on a file left by an earlier run.
      var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      var f = Path.Combine(dir, _CDeployedWixFilename);

      try
      {
        Directory.CreateDirectory(dir);
        using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(_CResourceName))
        using (FileStream fs = new FileStream(f, FileMode.CreateNew, FileAccess.Write, FileShare.None))
          s.CopyTo(fs);
      }
      catch (Exception e)
      {
        // couldn't create it
        ErrorMsg = $"Error extracting assembly [{e.Message}]";
        return false;
      }

      try
      {
        // If LoadFrom throws, WixAssembly stays null, so the return below is false with ErrorMsg
        // already set.
        WixAssembly = Assembly.LoadFrom(f);
      }
      catch (Exception e)
      {    // might as well keep trying... who knows
        ErrorMsg = $"Error loading assembly [{e.Message}]";
      }

      return WixAssembly != null;

    }

    #region Logging
    private string _errMsg = String.Empty;
    public string ErrorMsg
    {
      get => _errMsg;
      set
      {
        // Equal strings skip both the assignment and the notification, so setting the same message
        // twice raises PropertyChanged only once.
        if (string.Compare(_errMsg, value) != 0)
        {
          _errMsg = value;
          NotifyPropChanged(nameof(ErrorMsg));
        }
      }
    }

    private string _productKeyToUninstall = "";
    public string ProductKeyToUninstall
    {
      get => _productKeyToUninstall;
      set
      {
        if (string.Compare(_productKeyToUninstall, value) != 0)
        {
          _productKeyToUninstall = value;
          NotifyPropChanged(nameof(ProductKeyToUninstall));
        }
      }
    }

    public bool ProductFound
    {
      get;set;
    }
    public bool ProductUninstalled
    {
      get; set;
    }

    /// <summary>
    /// A product that is not installed is not an error: the method returns true with ProductFound
    /// false, so callers must check ProductFound and ProductUninstalled as well as the return
    /// value.
    /// </summary>
    public bool UninstallGivenProduct(string prodKey)
    {
      if (WixAssembly == null)
      {
        ErrorMsg = "Assembly not loaded";
        return false;
      }
      //Microsoft.Deployment.WindowsInstaller.ProductInstallation type
      var t = WixAssembly.GetType("Microsoft.Deployment.WindowsInstaller.ProductInstallation");
      if (t == null)
      {
        ErrorMsg = "Unable to extact Type";
        return false;
      }
      // This takes the first method, in GetMethods order, whose name ends in GetProducts. Its
      // third parameter is used as the user-context enum.
      var info = t.GetMethods().FirstOrDefault(m => m.Name.EndsWith("GetProducts", StringComparison.InvariantCultureIgnoreCase));
      if (info == null)
      {
        ErrorMsg = "Unable to extract method";
        return false;
      }
      // want to invoke using UserContexts.All
      var pType = info.GetParameters()[2].ParameterType;
      var vals = Enum.GetValues(pType);
      int srchIdx = -1;
      int dex = 0;
      bool bFnd = false;
      try
      {
        // This records the position of the enum value whose integer is 7. If unboxing to int
        // throws, the empty catch lets the code continue, and it ends with "Could not get enum
        // parameter val".
        foreach (var o in vals)
        {
          if ((int)o == 7)  //Managed = 1, User = 2, Machine = 4, All = 7
          {
            srchIdx = dex;
            bFnd = true;
          }
          dex++;
        }
      }
      catch { }
      if (!bFnd)
      {
        ErrorMsg = "Could not get enum parameter val";
        return false;
      }
      // args are   
      //   1. product code
      //   2. userSid ( "s-1-1-0" for all users)
      //   3. userContext  ( UserContext.Machine or .. or ==  7)
      var pInfo = info.Invoke(null, new object[] { prodKey, "s-1-1-0", vals.GetValue(srchIdx) });
      // go through the enumerator to get the first item
      object first = null;
      try
      {
        // Only the first result is kept. A null result or an error during enumeration ends in the
        // catch with the exception's message.
        foreach (var i in (IEnumerable)pInfo)
        {
          first = i;
          break;
        }
      }
      catch (Exception e)
      {
        ErrorMsg = $"Error enumerating products [{e.Message}]";
        return false;
      }
      // No match means there is nothing to remove, and this counts as success.
      if (first == null)
      {
        ProductFound = false;
        Console.WriteLine("Product not found and now exiting");
        return true;
      }
      Console.WriteLine("Product found ----  OK");
      ProductFound = true;
      // else  we found it.  Let's uninstall it
      string localPkg = string.Empty;
      try
      {
        // get the local package from the first item
        var lpInfo = t.GetProperties().FirstOrDefault(p => p.Name.EndsWith("LocalPackage", StringComparison.InvariantCultureIgnoreCase));
        if (lpInfo == null)
        {
          ErrorMsg = "Failed to get Local Package property info";
          return false;
        }

        // The `as string` cast yields null for a non-string value. Exceptions in this block are
        // swallowed. Both cases fail the whitespace check below.
        localPkg = lpInfo.GetValue(first) as string;
      }
      catch { ; }
      if (string.IsNullOrWhiteSpace(localPkg))
      {
        ErrorMsg = "Failed to get local package";
        return false;
      }
      //  now try to uninstall msiInstaller 
      var installType = WixAssembly.GetTypes().FirstOrDefault(i => i.Name.EndsWith("Installer", StringComparison.CurrentCultureIgnoreCase));
      if (installType == null)
      {
        ErrorMsg = "Unable to extact Type (Installer)";
        return false;
      }
      // get the SetInternalUI() method call
      var UIInfo = installType.GetMethods().FirstOrDefault(m => m.Name.EndsWith("SetInternalUI", StringComparison.InvariantCultureIgnoreCase));
      if (UIInfo == null)
      {
        ErrorMsg = "Unable to extract method (Installer.SetInternalUI)";
        return false;
      }
      try
      {
        // The internal UI level is set before InstallProduct so that it applies to the removal
        // call that follows.
        _ = UIInfo.Invoke(null, new object[] { 2, IntPtr.Zero });
      }
      catch (Exception e)
      {
        ErrorMsg = $"Error in SetInternalUI [{e.Message}]";
        return false;
      }
      // get the InstallProduct method call
      var uninstallInfo = installType.GetMethods().FirstOrDefault(m => string.Compare(m.Name,"InstallProduct", StringComparison.InvariantCultureIgnoreCase) == 0);
      if (uninstallInfo == null)
      {
        ErrorMsg = "Unable to extract method (InstallProduct)";
        return false;
      }
      try
      {
        // The local package path is passed with the property string "REMOVE = ALL". Exceptions
        // from Invoke arrive wrapped in TargetInvocationException, so ErrorMsg holds the wrapper's
        // message.
        _ = uninstallInfo.Invoke(null, new object[] { localPkg, "REMOVE = ALL",  });
      }
      catch (Exception e)
      {
        ErrorMsg = $"Error uninstalling product [{e.Message}]";
        return false;
      }
      // This is reached only when InstallProduct returned without throwing.
      ProductUninstalled = true;
      // we're not going to get much info unless it puts up the dialog box, we are trying to get
      // silent uninstall so we won't have any bits to look at
      return true;
    }

    #endregion

    #region Property Changed

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Only the ErrorMsg and ProductKeyToUninstall setters call this. ProductFound and
    /// ProductUninstalled are auto-properties and raise no notification.
    /// </summary>
    public void NotifyPropChanged(string propName)
    {
      this.PropertyChanged?.Invoke(this,
          new System.ComponentModel.PropertyChangedEventArgs(propName));
    }

    #endregion
  } // class
} // ns
