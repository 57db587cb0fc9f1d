/*
 * Owns an operating-system handle as a SafeHandle: zero and minus one count as invalid, and an
 * owned handle is closed through NativeMethods.CloseHandle on release.
 */
using System;
using System.Security;
using Microsoft.Win32.SafeHandles;

[SecurityCritical] internal sealed class NativeHandle : SafeHandleZeroOrMinusOneIsInvalid {
	[SecurityCritical] public NativeHandle() : base(true) { }
	[SecurityCritical] public NativeHandle(IntPtr handle) : this(handle, true) { }

	[SecurityCritical] public NativeHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) { SetHandle(handle); }

	[SecurityCritical] protected override bool ReleaseHandle() {
		return NativeMethods.CloseHandle(this);
	}
}
