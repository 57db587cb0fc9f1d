using System.Diagnostics;
using System.IO;
using System.Reflection;

internal abstract class AppLicenseBase : ConsoleApplication
{
    private readonly AssemblyLocator assemblyLocator;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ConfigSection licenseSection;

    /// <summary>
    /// The entry assembly is null when the process was not started from a managed executable. In
    /// that case the calling assembly is used instead. If neither is found, the locator stays null
    /// and the base-class values are used.
    /// </summary>
    protected AppLicenseBase()
    {
        var assembly = Assembly.GetEntryAssembly();
        if (assembly == null)
            assembly = Assembly.GetCallingAssembly();
        if (assembly != null)
            assemblyLocator = new AssemblyLocator(assembly);
    }

    public static AppLicenseBase GetCurrentLicense() => ConsoleApplication.GetInstanceForThread() as AppLicenseBase;

    public static ConfigSection GetCurrentProductLicense() => (ConsoleApplication.GetCurrent() as AppLicenseBase)?.GetLicense();

    public override string ResolveExecutablePath()
    {
        // Uses the locator's CodeBase only when the base path comes back null. CodeBase is a file
        // URI, so its local path is taken first; new Uri throws if CodeBase is null or invalid.
        string path = StringUtil.ael(base.ResolveExecutablePath());
        if (path == null && assemblyLocator != null)
            path = Path.GetFullPath(new System.Uri(assemblyLocator.GetAssembly().CodeBase).LocalPath);
        return path;
    }

    /// <summary>
    /// Falls back to the base name when there is no locator or it yields null.
    /// </summary>
    public override string GetName()
        => assemblyLocator?.GetName() ?? base.GetName();

    public virtual ConfigSection GetLicense() => licenseSection;

    public override string GetDescriptionText()
        => assemblyLocator.GetDescription() ?? base.GetDescriptionText();

    public override System.Version GetAssemblyVersion()
        => assemblyLocator?.GetVersion() ?? base.GetAssemblyVersion();
}
