/// <summary>
/// Types the built code passes around but whose members nothing built reads.
/// </summary>
internal sealed class ConfigSection { }

internal sealed class MessagePacket { }

internal sealed class LicenseHolder { }

internal enum HookType { }

internal enum MessageBoxResult { }

internal enum MessageBoxOptions { }
