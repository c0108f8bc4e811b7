/*
 * Sequential-layout size, handle and flags record for native marshalling.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeInfo
{
	public int Size;

	public System.IntPtr Handle;

	public int Flags;
}
