/// <summary>
/// The root of the library's manifest resource names: its assembly's name.
/// </summary>
internal static class DefaultResourceLocation
{
    public static string GetName() => typeof(DefaultResourceLocation).Assembly.GetName().Name;
}
