/*
 * Represents a PLC variable stored as an array of elements of one PLC type code. The constructor
 * sizes the raw buffer from GetSize, picks the base-class reader that matches the type code, and
 * runs it once with the variable's address and the buffer. ReadValue2 then fills the same buffer
 * through base GetData and converts only its first element into TValue, decoding dates and
 * durations along the way. Arrays are cast between TElement[] and the concrete raw type through
 * object, so TElement must match the raw type chosen for the type code exactly, or the cast throws
 * InvalidCastException.
 */
using System;

internal sealed class PlcArrayNode<TElement, TValue> : TypedPlcVariable<TElement[], TValue>
{
	public PlcArrayNode(Simatic.Advanced.PlcType type) : base(type)
	{
		// The buffer length equals GetSize, and that length is passed to the reader as the element
		// count.
		this.rawData = new TElement[base.GetSize()];
		Simatic.Advanced.PlcTypeCode typeCode = base.GetPlcType().TypeCode;
		// Bool is read bit by bit from the address's bit number; every other supported code is
		// read as whole values starting at the byte number.
		if (typeCode == Simatic.Advanced.PlcTypeCode.Bool)
		{
			this.EnsureRawDataReadMethod<byte>(new BitReader<byte>(base.Bit));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Byte)
		{
			this.EnsureRawDataReadMethod<byte>(new ByteOperandReader<byte>(base.Byte));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Char)
		{
			this.EnsureRawDataReadMethod<char>(new ByteOperandReader<char>(base.Byte));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Double)
		{
			// Double and Real both use the base Real reader; only the element type differs (double
			// versus float).
			this.EnsureRawDataReadMethod<double>(new ByteOperandReader<double>(base.Real));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Int)
		{
			this.EnsureRawDataReadMethod<short>(new ByteOperandReader<short>(base.Int16));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.DInt)
		{
			this.EnsureRawDataReadMethod<int>(new ByteOperandReader<int>(base.DWord));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.LInt)
		{
			this.EnsureRawDataReadMethod<long>(new ByteOperandReader<long>(base.Int64));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Real)
		{
			this.EnsureRawDataReadMethod<float>(new ByteOperandReader<float>(base.Real));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.LReal)
		{
			this.EnsureRawDataReadMethod<double>(new ByteOperandReader<double>(base.LReal));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Word)
		{
			this.EnsureRawDataReadMethod<ushort>(new ByteOperandReader<ushort>(base.Word));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.DWord)
		{
			this.EnsureRawDataReadMethod<uint>(new ByteOperandReader<uint>(base.DWord));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.LWord)
		{
			this.EnsureRawDataReadMethod<ulong>(new ByteOperandReader<ulong>(base.UInt64));
			return;
		}
		// Date is read as 16-bit words and turned into a day count in ReadValue2.
		if (typeCode == Simatic.Advanced.PlcTypeCode.Date)
		{
			this.EnsureRawDataReadMethod<ushort>(new ByteOperandReader<ushort>(base.Word));
			return;
		}
		// DateTime and DateTimeLong are read as raw bytes and decoded later from the whole array.
		if (typeCode == Simatic.Advanced.PlcTypeCode.DateTime)
		{
			this.EnsureRawDataReadMethod<byte>(new ByteOperandReader<byte>(base.Byte));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.DateTimeLong)
		{
			this.EnsureRawDataReadMethod<byte>(new ByteOperandReader<byte>(base.Byte));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.S5Time)
		{
			this.EnsureRawDataReadMethod<ushort>(new ByteOperandReader<ushort>(base.Word));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.Time)
		{
			this.EnsureRawDataReadMethod<int>(new ByteOperandReader<int>(base.DWord));
			return;
		}
		if (typeCode == Simatic.Advanced.PlcTypeCode.TimeOfDay)
		{
			this.EnsureRawDataReadMethod<uint>(new ByteOperandReader<uint>(base.DWord));
			return;
		}
		// Any other type code, including String, is rejected when the node is built.
		throw new NotSupportedException();
	}
	/// <summary>
	/// Example: for DInt with TElement int, GetData fills the int buffer and element 0 is boxed and
	/// cast to TValue, so TValue must be int or a type a boxed int casts to, such as object.
	/// </summary>
	public override TValue ReadValue2()
	{
		Simatic.Advanced.PlcTypeCode typeCode = base.GetPlcType().TypeCode;
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Bool))
		{
			// True when the first byte is nonzero, e.g. 0x01 or 0x80.
			return (TValue)((object)this.DoGetData<byte, bool>(new ArrayReader<byte>(base.GetData), (byte[] rawData) => rawData[0] != 0));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Byte))
		{
			return (TValue)((object)this.DoGetData<byte, byte>(new ArrayReader<byte>(base.GetData), (byte[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Char))
		{
			return (TValue)((object)this.DoGetData<char, char>(new ArrayReader<char>(base.GetData), (char[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Double))
		{
			return (TValue)((object)this.DoGetData<double, double>(new ArrayReader<double>(base.GetData), (double[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Int))
		{
			return (TValue)((object)this.DoGetData<short, short>(new ArrayReader<short>(base.GetData), (short[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.DInt))
		{
			return (TValue)((object)this.DoGetData<int, int>(new ArrayReader<int>(base.GetData), (int[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.LInt))
		{
			return (TValue)((object)this.DoGetData<long, long>(new ArrayReader<long>(base.GetData), (long[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Real))
		{
			return (TValue)((object)this.DoGetData<float, float>(new ArrayReader<float>(base.GetData), (float[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.LReal))
		{
			return (TValue)((object)this.DoGetData<double, double>(new ArrayReader<double>(base.GetData), (double[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Word))
		{
			return (TValue)((object)this.DoGetData<ushort, ushort>(new ArrayReader<ushort>(base.GetData), (ushort[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.DWord))
		{
			return (TValue)((object)this.DoGetData<uint, uint>(new ArrayReader<uint>(base.GetData), (uint[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.LWord))
		{
			return (TValue)((object)this.DoGetData<ulong, ulong>(new ArrayReader<ulong>(base.GetData), (ulong[] rawData) => rawData[0]));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Date))
		{
			// Counts days from PlcDate.MinValue, so a raw 3 gives MinValue plus three days.
			return (TValue)((object)this.DoGetData<ushort, DateTime>(new ArrayReader<ushort>(base.GetData), (ushort[] rawData) => Simatic.Advanced.PlcDate.MinValue.AddDays((double)rawData[0])));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.DateTime))
		{
			// The decoder receives the entire byte buffer, not only its first byte.
			return (TValue)((object)this.DoGetData<byte, DateTime>(new ArrayReader<byte>(base.GetData), (byte[] rawData) => Simatic.Advanced.PlcDateTime.GetDateTime(rawData)));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.DateTimeLong))
		{
			return (TValue)((object)this.DoGetData<byte, DateTime>(new ArrayReader<byte>(base.GetData), (byte[] rawData) => Simatic.Advanced.PlcDateTimeLong.GetDateTime(rawData)));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.S5Time))
		{
			return (TValue)((object)this.DoGetData<ushort, TimeSpan>(new ArrayReader<ushort>(base.GetData), (ushort[] rawData) => Simatic.Advanced.PlcS5Time.DecodeS5Time(rawData[0])));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.Time))
		{
			// Uses the absolute value of signed milliseconds, so -1500 and 1500 both give 1.5
			// seconds. A raw int.MinValue makes Math.Abs throw OverflowException.
			return (TValue)((object)this.DoGetData<int, TimeSpan>(new ArrayReader<int>(base.GetData), (int[] rawData) => TimeSpan.FromMilliseconds((double)Math.Abs(rawData[0]))));
		}
		if (typeCode == (Simatic.Advanced.PlcTypeCode.TimeOfDay))
		{
			// Treats the unsigned value as milliseconds, e.g. 3600000 gives one hour.
			return (TValue)((object)this.DoGetData<uint, TimeSpan>(new ArrayReader<uint>(base.GetData), (uint[] rawData) => TimeSpan.FromMilliseconds((double)rawData[0])));
		}
		// Type codes not handled above return default(TValue).
		return default;
	}

	/// <summary>
	/// Refreshes the cached buffer in place and stores it back, so every read reuses one array
	/// sized at construction. The converter sees the buffer after the reader has run.
	/// </summary>
	private TResultData DoGetData<TRawData, TResultData>(ArrayReader<TRawData> readRawData, Func<TRawData[], TResultData> convertRawData)
	{
		TRawData[] buffer = (TRawData[])(object)this.rawData;
		readRawData(buffer);
		this.rawData = (TElement[])(object)buffer;
		return convertRawData(buffer);
	}

	private void EnsureRawDataReadMethod<TRawData>(BitReader<TRawData> method)
	{
		Simatic.Advanced.PlcAddress plcAddress = base.GetPlcType().Address;
		TRawData[] buffer = (TRawData[])(object)this.rawData;
		// An operand number of -1 is sent as 0, and the operand type is sent as the character from
		// PlcOperandTypes.GetChar.
		method(Simatic.Advanced.PlcOperandTypes.GetChar(plcAddress.OperandType), plcAddress.OperandNumber == -1 ? 0 : plcAddress.OperandNumber, plcAddress.ByteNumber, plcAddress.BitNumber, buffer.Length, buffer);
		this.rawData = (TElement[])(object)buffer;
	}

	private void EnsureRawDataReadMethod<TRawData>(ByteOperandReader<TRawData> method)
	{
		Simatic.Advanced.PlcAddress plcAddress = base.GetPlcType().Address;
		TRawData[] buffer = (TRawData[])(object)this.rawData;
		method(Simatic.Advanced.PlcOperandTypes.GetChar(plcAddress.OperandType), plcAddress.OperandNumber == -1 ? 0 : plcAddress.OperandNumber, plcAddress.ByteNumber, buffer.Length, buffer);
		this.rawData = (TElement[])(object)buffer;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TElement[] rawData;

	/// <summary>
	/// Shapes of the base-class read methods. The bit reader takes a bit number in addition to the
	/// byte number, and every reader receives the buffer together with its length.
	/// </summary>
	private delegate int ArrayReader<TRawData>(TRawData[] buffer);
	private delegate int BitReader<TRawData>(char operand, int operandNumber, int byteNumber, int bitNumber, int length, TRawData[] buffer);
	private delegate int ByteOperandReader<TRawData>(char operand, int operandNumber, int byteNumber, int length, TRawData[] buffer);
}
