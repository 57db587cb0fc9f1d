using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Skipping the unmanaged-code security stack walk on each call means callers of these wrappers are
/// not checked for that permission.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal static class NativeMethods
{
	/// <summary>
	/// GetWindowRect writes a RECT (left, top, right, bottom) into the caller's Rectangle, which
	/// must be passed by ref; it is turned into the window's bounds before it is handed back.
	/// </summary>
	public static bool GetWindowBounds(IntPtr hWnd, ref Rectangle lpRect)
	{
		if (!NativeMethods.User32Imports.GetWindowRect(hWnd, ref lpRect)) return false;
		lpRect = Rectangle.FromLTRB(lpRect.X, lpRect.Y, lpRect.Width, lpRect.Height);
		return true;
	}
	public static bool MoveWindowBounds(IntPtr hWnd, Rectangle bounds, bool repaint) => NativeMethods.User32Imports.MoveWindow(hWnd, bounds.X, bounds.Y, bounds.Width, bounds.Height, repaint);
	/// <summary>
	/// This forwards through SendMessage with the message cast to uint, so a negative msg arrives
	/// as a large unsigned value.
	/// </summary>
	public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam) => NativeMethods.User32Imports.SendMessage(hWnd, (uint)msg, wParam, lParam);
	/// <summary>
	/// Hands kernel32 the raw handle: a SafeHandle can't be marshalled while it is being released.
	/// </summary>
	public static bool CloseHandle(NativeHandle handle) => NativeMethods.Kernel32Imports.CloseHandle(handle.DangerousGetHandle());

	internal static class User32Imports
	{
		/// <summary>
		/// SetLastError lets callers read the Win32 error with Marshal.GetLastWin32Error when a
		/// call returns false or zero.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool GetWindowRect(IntPtr hWnd, ref Rectangle lpRect);
		
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
		
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr SetWindowsHookEx(HookType idHook, FunctionCallback lpfn, IntPtr hInstance, uint threadId);
		
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
		
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool UnhookWindowsHookEx(IntPtr hhk);
	
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
	}

	internal static class Kernel32Imports
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr hObject);
	}
}
