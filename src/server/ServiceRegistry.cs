using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

[SuppressUnmanagedCodeSecurity]
internal static class ServiceRegistry
{
	#region Public Methods

	public static bool CloseRegistryKey(nint handle)
	{
		return NativeMethods.RegCloseKey(handle) == 0;
	}

	public static bool CloseRegistryKey(SafeNativeHandle key)
	{
		return NativeMethods.RegCloseKey(key) == 0;
	}

	public static bool CloseServiceHandle(nint handle)
	{
		return NativeMethods.CloseServiceHandle(handle);
	}

	public static SafeNativeHandle CreateKey(SafeNativeHandle key, string subKey, int access)
	{
		var attributes = new NativeInfo();

		NativeMethods.RegCreateKeyEx(key, subKey, 0, null, 0, access, attributes, out SafeNativeHandle result, out int disposition);

		if (result.IsInvalid)
		{
			result = null;
		}

		return result;
	}

	public static bool DeleteKey(SafeNativeHandle key, string subKey, int view)
	{
		int result = 0;

		try
		{
			result = NativeMethods.RegDeleteKeyEx(key, subKey, view, 0);
		}
		catch (EntryPointNotFoundException)
		{
			result = NativeMethods.RegDeleteKey(key, subKey);
		}

		return result == 0;
	}

	public static bool FlushKey(SafeNativeHandle key)
	{
		return NativeMethods.RegFlushKey(key) == 0;
	}

	public static SafeNativeHandle OpenKey(SafeNativeHandle key, string subKey, int access)
	{
		int result = NativeMethods.RegOpenKeyEx(key, subKey, 0, access, out SafeNativeHandle handle);

		if (result == 5 || result == 1346)
		{
			throw new SecurityException();
		}

		if (handle.IsInvalid)
		{
			handle = null;
		}

		return handle;
	}

	public static nint OpenServiceManager(string machineName, string databaseName, long access)
	{
		return NativeMethods.OpenSCManager(machineName, databaseName, (uint)access);
	}

	public static nint OpenService(nint manager, string serviceName, long access)
	{
		return NativeMethods.OpenService(manager, serviceName, (uint)access);
	}

	public static int GetKeyInfo(SafeNativeHandle key)
	{
		int subKeyCount = 0;
		int valueCount = 0;

		int result = NativeMethods.RegQueryInfoKey(key, null, null, IntPtr.Zero, ref subKeyCount, null, null, ref valueCount, null, null, null, null);

		if (result != 0)
		{
			throw new Win32Exception(result);
		}

		return subKeyCount;
	}

	public static int QueryValue(SafeNativeHandle key, string name, ref byte[] data, ref int size)
	{
		int type = 0;
		int result = NativeMethods.RegQueryValueEx(key, name, null, ref type, data, ref size);

		if (size < 0)
		{
			size = 0;
		}

		return result;
	}

	public static int QueryValue(SafeNativeHandle key, string name, ref char[] data, ref int size)
	{
		int type = 0;
		int result = NativeMethods.RegQueryValueEx(key, name, null, ref type, data, ref size);

		if (size < 0)
		{
			size = 0;
		}

		return result;
	}

	public static int QueryValue(SafeNativeHandle key, string name, ref int data, ref int size)
	{
		int type = 0;
		int result = NativeMethods.RegQueryValueEx(key, name, null, ref type, ref data, ref size);

		if (size < 0)
		{
			size = 0;
		}

		return result;
	}

	public static int QueryValue(SafeNativeHandle key, string name, ref long data, ref int size)
	{
		int type = 0;
		int result = NativeMethods.RegQueryValueEx(key, name, null, ref type, ref data, ref size);

		if (size < 0)
		{
			size = 0;
		}

		return result;
	}

	public static int QueryValue2(SafeNativeHandle key, string name, out int type, out int size)
	{
		type = 0;
		size = 0;

		int result = NativeMethods.RegQueryValueEx(key, name, null, ref type, (byte[])null, ref size);

		if (size < 0)
		{
			size = 0;
		}

		return result;
	}

	public static int SetValue(SafeNativeHandle key, string name, int kind, byte[] data)
	{
		return NativeMethods.RegSetValueEx(key, name, 0, kind, data, data.Length);
	}

	public static int SetValue(SafeNativeHandle key, string name, int kind, string data)
	{
		return NativeMethods.RegSetValueEx(key, name, 0, kind, data, checked(data.Length * 2 + 2));
	}

	public static int SetValue(SafeNativeHandle key, string name, int kind, int data)
	{
		return NativeMethods.RegSetValueEx(key, name, 0, kind, ref data, 4);
	}

	public static int SetValue(SafeNativeHandle key, string name, int kind, long data)
	{
		return NativeMethods.RegSetValueEx(key, name, 0, kind, ref data, 8);
	}

	#endregion

	#region Private Classes

	private static class NativeMethods
	{
		[DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern bool CloseServiceHandle(nint handle);

		[DllImport("advapi32.dll", EntryPoint = "OpenSCManager", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern nint OpenSCManager(string machineName, string databaseName, uint access);

		[DllImport("advapi32.dll", EntryPoint = "OpenService", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern nint OpenService(nint manager, string serviceName, uint access);

		[DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
		public static extern int RegCloseKey(nint handle);

		[DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
		public static extern int RegCloseKey(SafeNativeHandle key);

		[DllImport("advapi32.dll", EntryPoint = "RegCreateKeyEx", CharSet = CharSet.Unicode, SetLastError = true, BestFitMapping = false)]
		public static extern int RegCreateKeyEx(SafeNativeHandle key, string subKey, int reserved, string keyClass, int options, int access, NativeInfo attributes, out SafeNativeHandle result, out int disposition);

		[DllImport("advapi32.dll", EntryPoint = "RegDeleteKey", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegDeleteKey(SafeNativeHandle key, string subKey);

		[DllImport("advapi32.dll", EntryPoint = "RegDeleteKeyEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegDeleteKeyEx(SafeNativeHandle key, string subKey, int view, int reserved);

		[DllImport("advapi32.dll", EntryPoint = "RegFlushKey", SetLastError = true)]
		public static extern int RegFlushKey(SafeNativeHandle key);

		[DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegOpenKeyEx(SafeNativeHandle key, string subKey, int options, int access, out SafeNativeHandle result);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryInfoKey", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegQueryInfoKey(SafeNativeHandle key, [Out] StringBuilder keyClass, int[] classLength, nint reserved, ref int subKeyCount, int[] maxSubKeyLength, int[] maxClassLength, ref int valueCount, int[] maxValueNameLength, int[] maxValueLength, int[] securityDescriptor, int[] lastWriteTime);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegQueryValueEx(SafeNativeHandle key, string name, int[] reserved, ref int type, [Out] byte[] data, ref int size);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegQueryValueEx(SafeNativeHandle key, string name, int[] reserved, ref int type, [Out] char[] data, ref int size);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegQueryValueEx(SafeNativeHandle key, string name, int[] reserved, ref int type, ref int data, ref int size);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegQueryValueEx(SafeNativeHandle key, string name, int[] reserved, ref int type, ref long data, ref int size);

		[DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegSetValueEx(SafeNativeHandle key, string name, int reserved, int kind, byte[] data, int size);

		[DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegSetValueEx(SafeNativeHandle key, string name, int reserved, int kind, ref int data, int size);

		[DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", CharSet = CharSet.Unicode, SetLastError = true, BestFitMapping = false)]
		public static extern int RegSetValueEx(SafeNativeHandle key, string name, int reserved, int kind, ref long data, int size);

		[DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern int RegSetValueEx(SafeNativeHandle key, string name, int reserved, int kind, string data, int size);
	}

	#endregion
}
