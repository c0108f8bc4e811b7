using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Provides facts about the computer and operating system the library runs on.
/// </summary>
internal static class PlatformHelper
{
	/// <summary>
	/// Gets a value indicating whether the operating system is Windows.
	/// </summary>
	/// <returns><see langword="true"/> on Windows; otherwise <see langword="false"/>.</returns>
	public static bool IsWindows()
	{
		return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
	}

	/// <summary>
	/// Gets the parts that identify this computer: its name, its operating system family and its processor architecture and count.
	/// </summary>
	/// <returns>The UTF-8 bytes of each part, in a fixed order.</returns>
	public static IEnumerable<byte[]> GetIdentityParts()
	{
		yield return Encoding.UTF8.GetBytes(Environment.MachineName);
		yield return Encoding.UTF8.GetBytes(Environment.OSVersion.Platform.ToString());
		yield return Encoding.UTF8.GetBytes(RuntimeInformation.OSArchitecture.ToString());
		yield return BitConverter.GetBytes(Environment.ProcessorCount);
	}

	/// <summary>
	/// Computes the machine code of this computer: the SHA-256 hash of its identity parts.
	/// </summary>
	/// <returns>The 32 bytes of the machine code.</returns>
	private static byte[] GetMachineCode()
	{
		using (IncrementalHash hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256))
		{
			foreach (byte[] part in GetIdentityParts())
			{
				hash.AppendData(BitConverter.GetBytes(part.Length));
				hash.AppendData(part);
			}

			return hash.GetHashAndReset();
		}
	}

	/// <summary>
	/// Tests whether a machine code is the one of this computer.
	/// </summary>
	/// <param name="machineCode">The machine code a license names.</param>
	/// <returns><see langword="true"/> if <paramref name="machineCode"/> is this computer's code; otherwise <see langword="false"/>.</returns>
	public static bool MatchesMachineCode(byte[] machineCode)
	{
		if (machineCode == null)
		{
			return false;
		}

		return CryptographicOperations.FixedTimeEquals(machineCode, GetMachineCode());
	}
}
