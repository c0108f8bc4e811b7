/*
 * Represents a PLC String variable held as a single raw value rather than an array. The
 * constructor accepts only the String type code and runs base String once with the address, the
 * type's Length and the raw value by reference. ReadValue2 refreshes that value through base
 * GetData and returns it cast to TValue, turning null into an empty string. The casts go through
 * object, so TRaw and TValue must be string or object at runtime.
 */
using System;
using Simatic.Advanced;

internal sealed class PlcStringNode<TRaw, TValue> : TypedPlcVariable<TRaw, TValue>
{
	public PlcStringNode(Simatic.Advanced.PlcType type) : base(type)
	{
		this.rawValue = default(TRaw);
		if (base.GetPlcType().TypeCode == (Simatic.Advanced.PlcTypeCode.String))
		{
			this.EnsureRawDataReadMethod<string>(new CharOperandReader<string>(base.String));
			return;
		}
		throw new NotSupportedException();
	}

	public override TValue ReadValue2()
	{
		if (base.GetPlcType().TypeCode == (Simatic.Advanced.PlcTypeCode.String))
		{
			TValue value = (TValue)(object)this._GetData<string, string>(new RefReader<string>(base.GetData));
			// A null from the reader becomes string.Empty, so a String read does not return null.
			if ((object)value == null)
			{
				return (TValue)(object)string.Empty;
			}
			return value;
		}
		// Any type code other than String returns default(TValue).
		return default;
	}

	private TResultData _GetData<TRawData, TResultData>(RefReader<TRawData> read)
	{
		return this.DoGetData<TRawData, TResultData>(read, (TRawData rawData) => (TResultData)((object)rawData));
	}

	private TResultData DoGetData<TRawData, TResultData>(RefReader<TRawData> read, Func<TRawData, TResultData> convertRawData)
	{
		// Reads into the cached value by reference and stores it back before converting.
		TRawData arg = (TRawData)(object)this.rawValue;
		read(ref arg);
		this.rawValue = (TRaw)(object)arg;
		return convertRawData(arg);
	}

	private void EnsureRawDataReadMethod<TRawData>(CharOperandReader<TRawData> method)
	{
		Simatic.Advanced.PlcAddress plcAddress = base.GetPlcType().Address;
		TRawData arg = (TRawData)(object)this.rawValue;
		// The length passed is the type's declared Length rather than a buffer size, and an
		// operand number of -1 is sent as 0.
		method(Simatic.Advanced.PlcOperandTypes.GetChar(plcAddress.OperandType), plcAddress.OperandNumber == -1 ? 0 : plcAddress.OperandNumber, plcAddress.ByteNumber, base.GetPlcType().Length, ref arg);
		this.rawValue = (TRaw)(object)arg;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TRaw rawValue;

	private delegate int RefReader<TRawData>(ref TRawData value);
	private delegate int CharOperandReader<TRawData>(char operand, int operandNumber, int byteNumber, int length, ref TRawData value);
}
