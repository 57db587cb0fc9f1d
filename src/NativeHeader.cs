/*
 * Sequentially laid-out size, handle and flags record for native interop.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeHeader
{
    public Int32 Size;
    public IntPtr Handle;
    public Int32 Flags;
}
