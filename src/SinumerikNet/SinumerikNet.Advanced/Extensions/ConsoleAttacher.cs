/*
 * Attaches the process to its parent's console when it has none, detaches it on request, and
 * reports the OEM code page, all through Win32 calls declared in the nested class. HasNoConsole
 * treats a zero window handle as having no console, and EnsureConsoleAttached attaches only in
 * that case. DetachConsole turns a failed FreeConsole into an exception. On Windows CE the code
 * page comes from coreloc.dll instead of kernel32.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

[SuppressUnmanagedCodeSecurity]
internal static class ConsoleAttacher
{
    public static void EnsureConsoleAttached()
    {
        if (HasNoConsole())
        {
            // -1 means the parent process's console; the result is ignored, so a parent with no
            // console leaves the process without one and raises nothing.
            ConsoleAttacher.NativeMethods.AttachConsole(-1);
        }
    }

    public static bool HasNoConsole()
    {
        return ConsoleAttacher.NativeMethods.GetConsoleWindow() == IntPtr.Zero;
    }

    public static void DetachConsole()
    {
        if (!ConsoleAttacher.NativeMethods.FreeConsole())
        {
            // SetLastError on the import is what makes the last Win32 error readable here.
            throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }

    public static CodePage GetCodePage()
    {
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            return (CodePage)ConsoleAttacher.NativeMethods.GetOEMCPFromCoreloc();
        }
        return (CodePage)ConsoleAttacher.NativeMethods.GetOEMCP();
    }

    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", EntryPoint = "AttachConsole", SetLastError = true)]
        public static extern bool AttachConsole(int processId);

        [DllImport("kernel32.dll", EntryPoint = "FreeConsole", SetLastError = true)]
        public static extern bool FreeConsole();

        [DllImport("kernel32.dll", EntryPoint = "GetConsoleWindow", SetLastError = true)]
        public static extern IntPtr GetConsoleWindow();

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId", SetLastError = true)]
        public static extern uint GetCurrentThreadId();

        [DllImport("kernel32.dll", EntryPoint = "GetOEMCP", SetLastError = true)]
        public static extern uint GetOEMCP();

        [DllImport("coreloc.dll", EntryPoint = "GetOEMCP", SetLastError = true)]
        public static extern uint GetOEMCPFromCoreloc();

        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr LoadLibraryW(string fileName);
    }
}
