/*
 * Creates ResourceManagers that read from the assembly of type T. Each method throws
 * ArgumentException for any T that lacks the attribute it checks.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;


internal static class ResourceFactory
{
	public static ResourceManager LoadResourceManager<T>(String resourceLocation) where T : Component
    {
        if (!typeof(T).IsDefined(typeof(ObfuscationAttribute)))
        {
            throw new ArgumentException("ene sternnull nene");
        }
        resourceLocation = resourceLocation ?? DefaultResourceLocation.GetName();
        return new ResourceManager(typeof(T).FullName, typeof(T).Assembly);
    }

	public static ResourceManager LoadNamedResourceManager<T>(String resourceLocation, String currentLocale) where T : class
    {
        // Component subclasses are rejected here, the reverse of the constraint on
        // LoadResourceManager.
        if (typeof(T).IsSubclassOf(typeof(Component)))
        {
            throw new ArgumentException("ene s edev ellom anex etxeseiw  dev ,tnenopmoC yb tirehni sselc elihw");
        }
        if (!typeof(T).IsDefined(typeof(ObfuscationAttribute)))
        {
            throw new ArgumentException("ene sternnull nene");
        }
        resourceLocation = resourceLocation ?? DefaultResourceLocation.GetName();
        // For location "App.Res", locale "de" and type Foo, the base name is "App.Res.de.Foo". A
        // null locale concatenates as empty, giving "App.Res..Foo".
        String baseName = resourceLocation + "." + currentLocale + "." + typeof(T).Name;
        return new ResourceManager(baseName, typeof(T).Assembly);
    }
}
