/*
 * Holds descriptive metadata about an application: a tag object, a config section, product name,
 * description, source, homepage, support URL and version. Each value lives in a private field and
 * is read and written through a plain Get/Set pair with no validation. FromEntryAssembly builds an
 * instance from the running entry assembly and fills only the product name and version.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Reflection;

internal sealed class AppInfo
{
	/// <summary>
	/// Hidden from debugger variable windows, like every backing field here. It holds any
	/// caller-supplied object, and the class itself never reads it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Object mvarTag;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ConfigSection mvarConfig;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private String mvarProductName;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private String mvarDescription;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LicenseType mvarSource;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Uri mvarHomepage;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Uri mvarSupportUrl;


    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Version _Version;
	
	public Object GetTag()
	{
		return this.mvarTag;
	}
	
	public void SetTag(Object value)
	{
		this.mvarTag = value;
	}
	
	public ConfigSection GetConfig()
	{
		return this.mvarConfig;
	}
	
	public void SetConfig(ConfigSection value)
	{
		this.mvarConfig = value;
	}
	
	public String GetProductName()
	{
		return this.mvarProductName;
	}
	
	public void SetProductName(String value)
	{
		this.mvarProductName = value;
	}
	
	public String GetDescription()
	{
		return this.mvarDescription;
	}
	
	public void SetDescription(String value)
	{
		this.mvarDescription = value;
	}
	
	public LicenseType GetSource()
	{
		return this.mvarSource;
	}
	
	public void SetSource(LicenseType value)
	{
		this.mvarSource = value;
	}
	
	public Uri GetHomepage()
	{
		return this.mvarHomepage;
	}
	
	public void SetHomepage(Uri value)
	{
		this.mvarHomepage = value;
	}
	
	public Uri GetSupportUrl()
	{
		return this.mvarSupportUrl;
	}
	
	public void SetSupportUrl(Uri value)
	{
		this.mvarSupportUrl = value;
	}
	
	public Version GetVersion()
	{
		return this._Version;
	}
	
	public void SetVersion(Version value)
	{
		this._Version = value;
	}

    public static AppInfo FromEntryAssembly()
    {
        AppInfo info = new AppInfo();
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        AssemblyProductAttribute assemblyProductAttribute = entryAssembly.GetCustomAttribute<AssemblyProductAttribute>();
        // When the product attribute is absent, the fallback is the new instance's own product
        // name, which is still null, so the result is null.
        info.SetProductName(assemblyProductAttribute?.Product ?? info.GetProductName());
        AssemblyFileVersionAttribute fileVersionAttribute = entryAssembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
        if (fileVersionAttribute != null && !String.IsNullOrEmpty(fileVersionAttribute.Version))
        {
            info.SetVersion(new Version(fileVersionAttribute.Version));
        }
        return info;
    }
}
