/*
 * Exercises the native wrappers against the running system: window bounds written and read back,
 * known-folder lookup, handle release, a code-page encoding and the dynamic linker. Several tests
 * rely on a Linux-like host, reading HOME, libc.so.6 and /proc/self/fd.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public class NativeTests
{
    [Fact]
    public void WindowBoundsReadBackAsTheyWereSet()
    {
        var hWnd = (IntPtr)0x1006;
        var bounds = new Rectangle(10, 20, 300, 200);
        Assert.True(NativeMethods.MoveWindowBounds(hWnd, bounds, true));
        var read = Rectangle.Empty;
        Assert.True(NativeMethods.GetWindowBounds(hWnd, ref read));
        Assert.Equal(bounds, read);
    }

    [Fact]
    public void KnownFoldersGiveTheirPathOrEmpty()
    {
        var profile = new Guid("5E6C858F-0E22-4760-9AFE-EA3317B67173");
        Assert.Equal(Environment.GetEnvironmentVariable("HOME"), KnownFolders.GetKnownFolderPath(profile, Environment.SpecialFolderOption.None));
        // A GUID no known folder uses gives an empty string, not null.
        Assert.Equal(string.Empty, KnownFolders.GetKnownFolderPath(Guid.NewGuid(), Environment.SpecialFolderOption.None));
    }

    [Fact]
    public void DisposingAnOwningHandleClosesItsDescriptor()
    {
        var path = Path.GetTempFileName();
        try
        {
            var file = File.OpenHandle(path);
            var descriptor = file.DangerousGetHandle();
            // Marks the SafeFileHandle invalid so it will not close the descriptor, leaving
            // NativeHandle as its only closer.
            file.SetHandleAsInvalid();
            var link = new FileInfo($"/proc/self/fd/{descriptor}");
            Assert.Equal(path, link.LinkTarget);
            // The owning NativeHandle closes the descriptor on Dispose, so its /proc entry no
            // longer links to the file.
            new NativeHandle(descriptor).Dispose();
            link.Refresh();
            Assert.NotEqual(path, link.LinkTarget);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Windows1252EncodesTheEuroSignAsOneByte()
    {
        // In Windows-1252 the euro sign is the single byte 0x80.
        Assert.Equal(new byte[] { 0x80 }, TextEncodings.Windows1252Encoding.GetBytes("€"));
    }

    [Fact]
    public void DynamicLinkerOpensLibrariesAndReportsFailures()
    {
        const int RTLD_NOW = 2;
        Assert.NotEqual(0, NativeLibraries.DynamicLinker.Dlopen("libc.so.6", RTLD_NOW));
        // Clears any earlier error and binds Dlerror, whose first binding would clear the next one.
        NativeLibraries.DynamicLinker.Dlerror();
        Assert.Equal(0, NativeLibraries.DynamicLinker.Dlopen("libdoes-not-exist.so", RTLD_NOW));
        Assert.Contains("libdoes-not-exist.so", Marshal.PtrToStringAnsi(NativeLibraries.DynamicLinker.Dlerror()));
    }
}
