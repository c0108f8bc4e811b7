using System;
using System.Security;
using Microsoft.Win32.SafeHandles;

[SecurityCritical]
internal sealed class SafeNativeHandle : SafeHandleZeroOrMinusOneIsInvalid
{
	[SecurityCritical]
	public SafeNativeHandle()
		: base(ownsHandle: true)
	{
	}

	[SecurityCritical]
	public SafeNativeHandle(IntPtr handle)
		: this(handle, ownsHandle: true)
	{
	}

	[SecurityCritical]
	public SafeNativeHandle(IntPtr handle, bool ownsHandle)
		: base(ownsHandle)
	{
		SetHandle(handle);
	}

	[SecurityCritical]
	protected override bool ReleaseHandle()
	{
		if (base.IsInvalid)
		{
			return true;
		}
		return ServiceRegistry.CloseRegistryKey(handle);
	}
}
