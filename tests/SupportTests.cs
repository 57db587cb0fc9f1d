/*
 * Covers helper types: version data from the entry assembly, resource manager base names and the
 * type checks guarding them, a get/set delegate pair, and an assembly resolver that can be
 * switched on and off.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Lorvirix;
using Xunit;

public class SupportTests
{
    [Obfuscation] private sealed class ObfuscatedComponent : Component { }
    private sealed class PlainComponent : Component { }
    [Obfuscation] private sealed class ObfuscatedResource { }

    [Fact]
    public void AppInfoReadsTheEntryAssemblysProductAndFileVersion()
    {
        FileVersionInfo expected = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
        AppInfo info = AppInfo.FromEntryAssembly();
        Assert.Equal(expected.ProductName, info.GetProductName());
        Assert.Equal(new Version(expected.FileVersion), info.GetVersion());
    }

    [Fact]
    public void ResourceLoadersBuildTheirBaseNames()
    {
        // The plain loader uses the type's full name as base name.
        Assert.Equal(typeof(ObfuscatedComponent).FullName, ResourceFactory.LoadResourceManager<ObfuscatedComponent>(null).BaseName);
        // The named loader joins prefix, culture and short type name with dots; a null prefix
        // gives Rfc1006.
        Assert.Equal("Res.de.ObfuscatedResource", ResourceFactory.LoadNamedResourceManager<ObfuscatedResource>("Res", "de").BaseName);
        Assert.Equal("Rfc1006.de.ObfuscatedResource", ResourceFactory.LoadNamedResourceManager<ObfuscatedResource>(null, "de").BaseName);
    }

    [Fact]
    public void ResourceLoadersRefuseWrongTypes()
    {
        // A component type lacking the attribute, and a component type passed to the named loader,
        // are both refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => ResourceFactory.LoadResourceManager<PlainComponent>(null));
        Assert.Throws<ArgumentException>(() => ResourceFactory.LoadNamedResourceManager<ObfuscatedComponent>(null, "de"));
    }

    [Fact]
    public void DelegatePairSetsAndReadsBack()
    {
        int stored = 0;
        var pair = new DelegatePairs.FuncActionPair<int>(() => stored, value => stored = value);
        pair.SetValue(7);
        Assert.Equal(7, pair.GetValue());
        Assert.False(pair.IsGetOnly());
        // A pair built with a null setter reports itself get-only.
        Assert.True(new DelegatePairs.FuncActionPair<int>(() => stored, null).IsGetOnly());
    }

    [Fact]
    public void AssemblyResolverLeavesUnknownNamesUnloaded()
    {
        AssemblyResolver.Activate();
        try
        {
            Assert.True(AssemblyResolver.IsActive);
            // While active, the resolver does not supply an unknown assembly, so the load still
            // fails.
            Assert.Throws<FileNotFoundException>(() => Assembly.Load("No.Such.Assembly"));
        }
        finally
        {
            AssemblyResolver.Deactivate();
        }
        Assert.False(AssemblyResolver.IsActive);
    }
}
