/*
 * Looks up a Windows known-folder path by its GUID through shell32's SHGetKnownFolderPath. The
 * option value is passed through as the call's flags.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal static class KnownFolders
{
    public static string GetKnownFolderPath(Guid folderId, Environment.SpecialFolderOption option)
    {
        var result = NativeMethods.SHGetKnownFolderPath(folderId, (uint)option, IntPtr.Zero, out var path);
        // Any nonzero HRESULT counts as failure, so callers get an empty string instead of an
        // error code or exception.
        if (result != 0)
            return string.Empty;
        return path;
    }

    private static class NativeMethods
    {
        [DllImport("shell32.dll", EntryPoint = "SHGetKnownFolderPath", CharSet = CharSet.Unicode)]
        public static extern int SHGetKnownFolderPath(
            [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
            uint dwFlags,
            IntPtr hToken,
            out string ppszPath);
    }
}
