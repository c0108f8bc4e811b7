using System;
using System.Diagnostics;

internal sealed partial class CallbackRegistration : IDisposable
{
	private CallbackRegistration(WindowsHookType source, NativeCallback callback)
	{
		this.source = source;
		this.callback = callback;
		uint threadId = ConsoleAttacher.NativeMethods.GetCurrentThreadId();
		this.hookHandle = NativeWindowMethods.NativeMethods.SetWindowsHookEx(this.source, new CallbackAdapter(this.HookCallback), IntPtr.Zero, threadId);
	}

	~CallbackRegistration()
	{
		this.Dispose(false);
	}

	public WindowsHookType GetSource()
	{
		return this.source;
	}

	public static CallbackRegistration Create(WindowsHookType source, NativeCallback callback)
	{
		ArgumentGuard.NotNull(callback, StringTable.GetString(-305502266), false);
		return new CallbackRegistration(source, callback);
	}

	public void ReleaseResources()
	{
		this.Dispose(true);
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	private nint HookCallback(int code, nint wParam, nint lParam)
	{
		bool flag = code >= 0 && this.callback != null;
		if (flag)
		{
			try
			{
				this.callback(code, wParam, lParam);
			}
			finally
			{
				this.ReleaseResources();
			}
		}
		return NativeWindowMethods.NativeMethods.CallNextHookEx(this.hookHandle, code, wParam, lParam);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeCallback callback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint hookHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WindowsHookType source;
}
