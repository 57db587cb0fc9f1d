/*
 * Binds the Windows MessageBoxW function from user32.dll.
 */
using System.Runtime.InteropServices;

internal static partial class Win32
{
    internal static partial class User32
    {
        /// <summary>
        /// ExactSpelling stops the runtime from trying A/W-suffixed names, and CharSet.Unicode
        /// passes the strings as UTF-16.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MessageBoxW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern MessageBoxResult MessageBoxW(nint hWnd, string text, string caption, MessageBoxOptions options);
    }
}
