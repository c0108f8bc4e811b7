using System;
using System.Runtime.InteropServices;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal static class KnownFolders
{
	private static class NativeShell
	{
		[DllImport("Shell32.dll", CharSet = CharSet.Unicode, SetLastError = false)]
		public static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid folderId, uint flags, IntPtr token, out string path);
	}

	public static string GetKnownFolderPath(Guid folderId, Environment.SpecialFolderOption option)
	{
		if (NativeShell.SHGetKnownFolderPath(folderId, (uint)option, IntPtr.Zero, out string path) != 0)
		{
			return string.Empty;
		}
		return path;
	}
}
