/*
 * Declares P/Invoke bindings to the Linux dynamic loader in libdl.so.2, using the C calling
 * convention.
 */
using System.Security;
using System.Runtime.InteropServices;

[SuppressUnmanagedCodeSecurity]
internal static class NativeLibraries
{
    internal static class DynamicLinker
    {
        [DllImport("libdl.so.2", EntryPoint = "dlerror", CallingConvention = CallingConvention.Cdecl)]
        public static extern nint Dlerror();

        /// <summary>
        /// Returns zero when the library cannot be loaded; Dlerror then returns a pointer to the
        /// error text, which the caller must marshal itself.
        /// </summary>
        [DllImport("libdl.so.2", EntryPoint = "dlopen", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint Dlopen(string name, int flags);
    }
}
