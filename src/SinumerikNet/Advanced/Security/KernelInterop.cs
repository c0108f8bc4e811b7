using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the native functions of the operating system kernel the library calls (not Windows).
/// </summary>
internal static class KernelInterop
{
	/// <summary>
	/// The dynamic linker functions of libdl.
	/// </summary>
	internal static class LibDl
	{
		/// <summary>
		/// Loads a shared library.
		/// </summary>
		/// <param name="fileName">The path of the library.</param>
		/// <param name="flags">The RTLD_* flags.</param>
		/// <returns>The handle of the library, or <see cref="IntPtr.Zero"/> on failure.</returns>
		[DllImport("libdl.so.2", EntryPoint = "dlopen")]
		public static extern IntPtr Open([MarshalAs(UnmanagedType.LPUTF8Str)] string fileName, int flags);

		/// <summary>
		/// Gets the text of the last error of the dynamic linker.
		/// </summary>
		/// <returns>A pointer to the UTF-8 text, or <see cref="IntPtr.Zero"/> if there was no error.</returns>
		[DllImport("libdl.so.2", EntryPoint = "dlerror")]
		public static extern IntPtr GetError();
	}
}
