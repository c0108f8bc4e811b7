using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Holds the terms a license grants: its dates, limits, machine code, features and metadata.
/// A value that is <see langword="null"/> is not set by the license.
/// </summary>
/// <remarks>
/// The content of a license key (after its signature is verified) is read by <see cref="FromLicenseBytes"/>:
/// the serial number (int64), the issue time (int64 UTC ticks), then fields, each a tag byte and its value
/// (little-endian): 1 expiry date and 2 support expiry date (int64 UTC ticks), 3 evaluation and 4 subscription
/// (one byte, 0 or 1), 5 machine code (uint16 length and bytes), 6 maximum cumulative runtime, 7 maximum executions,
/// 8 maximum instances, 9 maximum runtime in minutes, 10 maximum unique usage days, 11 maximum usage days and
/// 12 number of users (int16 each), 13 features (uint16 count, then one bit a feature, lowest bit first) and
/// 14 a metadata entry (two length-prefixed UTF-8 strings: name and value).
/// </remarks>
internal sealed class LicenseInfo
{
	private DateTime? expiryDate;
	private DateTime? supportExpiryDate;
	private bool? isEvaluation;
	private bool? isSubscription;
	private byte[] machineCode;
	private short? maxCumulativeRuntime;
	private short? maxExecutions;
	private short? maxInstances;
	private short? maxRuntime;
	private short? maxUniqueUsageDays;
	private short? maxUsageDays;
	private short? numberOfUsers;
	private List<bool> featureFlags;
	private readonly Dictionary<string, object> metadata = new Dictionary<string, object>(StringComparer.Ordinal);

	/// <summary>
	/// Creates terms that set nothing.
	/// </summary>
	public LicenseInfo()
	{
	}

	/// <summary>
	/// Creates the terms of an evaluation license; the caller adds its limits.
	/// </summary>
	/// <returns>The terms.</returns>
	public static LicenseInfo CreateDefault()
	{
		LicenseInfo info = new LicenseInfo();
		info.isEvaluation = true;
		return info;
	}

	/// <summary>
	/// Reads the terms from the verified content of a license key.
	/// </summary>
	/// <param name="content">The content, as laid out in the remarks of <see cref="LicenseInfo"/>.</param>
	/// <param name="counter">The serial number of the license.</param>
	/// <param name="timestamp">The time the license was issued (UTC).</param>
	/// <returns>The terms.</returns>
	/// <exception cref="EndOfStreamException">The content ends inside a field.</exception>
	/// <exception cref="InvalidDataException">The content holds an unknown tag.</exception>
	public static LicenseInfo FromLicenseBytes(ArraySegment<byte> content, out long counter, out DateTime timestamp)
	{
		LicenseInfo info = new LicenseInfo();
		using (MemoryStream stream = new MemoryStream(content.Array, content.Offset, content.Count, false))
		using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
		{
			counter = reader.ReadInt64();
			timestamp = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
			while (stream.Position < stream.Length)
			{
				byte tag = reader.ReadByte();
				switch (tag)
				{
					case 1: info.expiryDate = new DateTime(reader.ReadInt64(), DateTimeKind.Utc); break;
					case 2: info.supportExpiryDate = new DateTime(reader.ReadInt64(), DateTimeKind.Utc); break;
					case 3: info.isEvaluation = reader.ReadByte() != 0; break;
					case 4: info.isSubscription = reader.ReadByte() != 0; break;
					case 5: info.machineCode = ReadExactly(reader, reader.ReadUInt16()); break;
					case 6: info.maxCumulativeRuntime = reader.ReadInt16(); break;
					case 7: info.maxExecutions = reader.ReadInt16(); break;
					case 8: info.maxInstances = reader.ReadInt16(); break;
					case 9: info.maxRuntime = reader.ReadInt16(); break;
					case 10: info.maxUniqueUsageDays = reader.ReadInt16(); break;
					case 11: info.maxUsageDays = reader.ReadInt16(); break;
					case 12: info.numberOfUsers = reader.ReadInt16(); break;
					case 13: info.featureFlags = ReadFeatures(reader); break;
					case 14: info.metadata[reader.ReadString()] = reader.ReadString(); break;
					default: throw new InvalidDataException();
				}
			}
		}

		return info;
	}

	private static byte[] ReadExactly(BinaryReader reader, int count)
	{
		byte[] bytes = reader.ReadBytes(count);
		if (bytes.Length < count)
		{
			throw new EndOfStreamException();
		}

		return bytes;
	}

	private static List<bool> ReadFeatures(BinaryReader reader)
	{
		int count = reader.ReadUInt16();
		byte[] bits = ReadExactly(reader, (count + 7) / 8);

		List<bool> features = new List<bool>(count);
		for (int i = 0; i < count; i++)
		{
			features.Add((bits[i / 8] & (1 << (i % 8))) != 0);
		}

		return features;
	}

	/// <summary>Gets the expiry date.</summary>
	/// <returns>The date, or <see langword="null"/>.</returns>
	public DateTime? GetExpiryDate()
	{
		return this.expiryDate;
	}

	/// <summary>Sets the expiry date.</summary>
	/// <param name="value">The date.</param>
	public void SetExpiryDate(DateTime value)
	{
		this.expiryDate = value;
	}

	/// <summary>Gets the date the support ends.</summary>
	/// <returns>The date, or <see langword="null"/>.</returns>
	public DateTime? GetSupportExpiryDate()
	{
		return this.supportExpiryDate;
	}

	/// <summary>Gets whether the license is an evaluation license.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public bool? GetIsEvaluation()
	{
		return this.isEvaluation;
	}

	/// <summary>Gets whether the license is a subscription.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public bool? GetIsSubscription()
	{
		return this.isSubscription;
	}

	/// <summary>Gets the machine code of the computer the license belongs to.</summary>
	/// <returns>The machine code, or <see langword="null"/>.</returns>
	public byte[] GetMachineCode()
	{
		return this.machineCode;
	}

	/// <summary>Gets the maximum summed runtime.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetMaxCumulativeRuntime()
	{
		return this.maxCumulativeRuntime;
	}

	/// <summary>Gets the maximum number of executions.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetMaxExecutions()
	{
		return this.maxExecutions;
	}

	/// <summary>Gets the maximum number of instances.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetMaxInstances()
	{
		return this.maxInstances;
	}

	/// <summary>Gets the maximum runtime of a process, in minutes.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetMaxRuntime()
	{
		return this.maxRuntime;
	}

	/// <summary>Sets the maximum runtime of a process, in minutes.</summary>
	/// <param name="value">The minutes.</param>
	public void SetMaxRuntime(short value)
	{
		this.maxRuntime = value;
	}

	/// <summary>Gets the maximum number of days with use.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetMaxUniqueUsageDays()
	{
		return this.maxUniqueUsageDays;
	}

	/// <summary>Gets the maximum number of days since the first use.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetMaxUsageDays()
	{
		return this.maxUsageDays;
	}

	/// <summary>Gets the number of users.</summary>
	/// <returns>The value, or <see langword="null"/>.</returns>
	public short? GetNumberOfUsers()
	{
		return this.numberOfUsers;
	}

	/// <summary>Gets the features the license grants, the first feature first.</summary>
	/// <returns>The features, or <see langword="null"/> if the license names none.</returns>
	public List<bool> GetFeatureFlags()
	{
		return this.featureFlags;
	}

	/// <summary>Gets the metadata of the license (licensee, product, ...).</summary>
	/// <returns>The metadata by name; empty if there is none.</returns>
	public IReadOnlyDictionary<string, object> GetMetadata()
	{
		return this.metadata;
	}
}
