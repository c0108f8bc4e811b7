using System;
using System.Net;
using Simatic.Advanced;

internal static class BigEndianCodec
{
	public static byte ReadByte(byte[] buffer, int offset)
	{
		return buffer[offset];
	}

	public static sbyte ReadSByte(byte[] buffer, int offset)
	{
		return (sbyte)buffer[offset];
	}

	public static char ReadChar(byte[] buffer, int offset)
	{
		return (char)buffer[offset];
	}

	public static short ReadInt16(byte[] buffer, int offset)
	{
		short raw = BitConverter.ToInt16(buffer, offset);
		return IPAddress.HostToNetworkOrder(raw);
	}

	public static ushort ReadUInt16(byte[] buffer, int offset)
	{
		return (ushort)ReadInt16(buffer, offset);
	}

	public static int ReadInt32(byte[] buffer, int offset)
	{
		int raw = BitConverter.ToInt32(buffer, offset);
		return IPAddress.HostToNetworkOrder(raw);
	}

	public static uint ReadUInt32(byte[] buffer, int offset)
	{
		return (uint)ReadInt32(buffer, offset);
	}

	public static long ReadInt64(byte[] buffer, int offset)
	{
		long raw = BitConverter.ToInt64(buffer, offset);
		return IPAddress.HostToNetworkOrder(raw);
	}

	public static ulong ReadUInt64(byte[] buffer, int offset)
	{
		return (ulong)ReadInt64(buffer, offset);
	}

	public static float ReadSingle(byte[] buffer, int offset)
	{
		byte[] bytes = BitConverter.GetBytes(ReadInt32(buffer, offset));
		return BitConverter.ToSingle(bytes, 0);
	}

	public static double ReadDouble(byte[] buffer, int offset)
	{
		byte[] bytes = BitConverter.GetBytes(ReadInt64(buffer, offset));
		return BitConverter.ToDouble(bytes, 0);
	}

	public static string ReadString(byte[] buffer, int offset)
	{
		byte length = buffer[offset + 1];
		char[] chars = new char[length];
		for (int i = 0; i < length; i++)
		{
			chars[i] = (char)buffer[offset + 2 + i];
		}
		return new string(chars);
	}

	public static DateTime ReadDate(byte[] buffer, int offset)
	{
		ushort days = ReadUInt16(buffer, offset);
		return PlcDate.MinValue.AddDays(days);
	}

	public static DateTime ReadDateTime(byte[] buffer, int offset)
	{
		byte[] bytes = new byte[8];
		Array.Copy(buffer, offset, bytes, 0, bytes.Length);
		return PlcDateTime.GetDateTime(bytes);
	}

	public static DateTime ReadDateTimeLong(byte[] buffer, int offset)
	{
		byte[] bytes = new byte[12];
		Array.Copy(buffer, offset, bytes, 0, bytes.Length);
		return PlcDateTimeLong.GetDateTime(bytes);
	}

	public static TimeSpan ReadTime(byte[] buffer, int offset)
	{
		return TimeSpan.FromMilliseconds(Math.Abs(ReadInt32(buffer, offset)));
	}

	public static TimeSpan ReadTimeOfDay(byte[] buffer, int offset)
	{
		return TimeSpan.FromMilliseconds(ReadUInt32(buffer, offset));
	}

	public static TimeSpan ReadS5Time(byte[] buffer, int offset)
	{
		return PlcS5Time.DecodeS5Time(ReadUInt16(buffer, offset));
	}

	public static byte[] GetBytes(byte value)
	{
		return new byte[] { value };
	}

	public static byte[] GetBytes(sbyte value)
	{
		return GetBytes((byte)value);
	}

	public static byte[] GetBytes(char value)
	{
		return new byte[] { (byte)value };
	}

	public static byte[] GetBytes(short value)
	{
		short ordered = IPAddress.NetworkToHostOrder(value);
		return BitConverter.GetBytes(ordered);
	}

	public static byte[] GetBytes(ushort value)
	{
		return GetBytes((short)value);
	}

	public static byte[] GetBytes(int value)
	{
		int ordered = IPAddress.NetworkToHostOrder(value);
		return BitConverter.GetBytes(ordered);
	}

	public static byte[] GetBytes(uint value)
	{
		return GetBytes((int)value);
	}

	public static byte[] GetBytes(long value)
	{
		long ordered = IPAddress.NetworkToHostOrder(value);
		return BitConverter.GetBytes(ordered);
	}

	public static byte[] GetBytes(ulong value)
	{
		return GetBytes((long)value);
	}

	public static byte[] GetBytes(float value)
	{
		int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
		return GetBytes(bits);
	}

	public static byte[] GetBytes(double value)
	{
		long bits = BitConverter.ToInt64(BitConverter.GetBytes(value), 0);
		return GetBytes(bits);
	}

	public static byte[] GetBytes(string value)
	{
		bool isEmpty = string.IsNullOrEmpty(value);
		if (isEmpty)
		{
			return new byte[2];
		}
		byte length = (byte)Math.Min(value.Length, 254);
		byte[] bytes = new byte[length + 2];
		bytes[1] = length;
		for (int i = 0; i < length; i++)
		{
			bytes[i + 2] = (byte)value[i];
		}
		return bytes;
	}

	public static byte[] GetBytes(DateTime value, PlcDatePrecision precision)
	{
		bool isDate = precision == 0;
		if (isDate)
		{
			return GetBytes((ushort)value.Subtract(PlcDate.MinValue).TotalDays);
		}
		if (precision == PlcDatePrecision.DateTime)
		{
			return PlcDateTime.GetBytes(value);
		}
		if (precision == PlcDatePrecision.DateTimeLong)
		{
			return PlcDateTimeLong.GetBytes(value);
		}
		throw new NotSupportedException();
	}

	public static byte[] GetBytes(TimeSpan value, PlcTimePrecision precision)
	{
		bool isTime = precision == 0;
		if (isTime)
		{
			return GetBytes((int)value.TotalMilliseconds);
		}
		if (precision == PlcTimePrecision.TimeOfDay)
		{
			return GetBytes((uint)value.TotalMilliseconds);
		}
		if (precision == PlcTimePrecision.S5Time)
		{
			return GetBytes(PlcS5Time.EncodeS5Time(value));
		}
		throw new NotSupportedException();
	}
}
