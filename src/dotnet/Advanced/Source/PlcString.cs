namespace Simatic.Advanced
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	/// <summary>
	/// Represents a variable-length array of characters (ASCII) stored in a PLC.
	/// </summary>
	public class PlcString : PlcValue<String>, IEnumerable<Char>
	{
		/// <summary>
		/// Specifies the maximum string length.
		/// </summary>
		public const Int32 MaxLength = 254;
		/// <summary>
		/// Specifies the minimum string length.
		/// </summary>
		public const Int32 MinLength = 0;
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="type">The type.</param>
		public PlcString(PlcStringType type)
			: this(type, string.Empty)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="length">The length.</param>
		public PlcString(PlcIdentity identity, Int32 length)
			: this(identity, string.Empty, length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="value">The initial value.</param>
		public PlcString(PlcIdentity identity, string? value)
			: this(identity, value, (value ?? string.Empty).Length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="value">The initial value.</param>
		public PlcString(PlcStringType type, string? value)
			: base(type, value)
		{
			// A value longer than the type's length is cut to that length, e.g. "ABCDEF" on a
			// length-4 type becomes "ABCD".
			if (value != null && value.Length > Type.Length)
			{
				this.Value = value.Substring(0, Type.Length);
			}
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="value">The initial value.</param>
		/// <param name="length">The length.</param>
		public PlcString(PlcIdentity identity, string? value, Int32 length)
			: this(PlcStringType.Of(identity, ResolveLength(value, length)), value)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		public PlcString(PlcStringType type, PlcName name)
			: this(type, name, string.Empty)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="length">The length.</param>
		public PlcString(PlcIdentity identity, PlcName name, Int32 length)
			: this(identity, name, string.Empty, length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The initial value.</param>
		public PlcString(PlcIdentity identity, PlcName name, string? value)
			: this(identity, name, value, (value ?? string.Empty).Length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The initial value.</param>
		public PlcString(PlcStringType type, PlcName name, string? value)
			: base(type, name, value)
		{
			// Truncated in the same way as the constructor that takes a type and a value.
			if (value != null && value.Length > Type.Length)
			{
				this.Value = value.Substring(0, Type.Length);
			}
		}
		/// <summary>
		/// Creates a new instance of the PlcString class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The initial value.</param>
		/// <param name="length">The length.</param>
		public PlcString(PlcIdentity identity, PlcName name, string? value, Int32 length)
			: this(PlcStringType.Of(identity, ResolveLength(value, length)), name, value ?? string.Empty)
		{
		}
		/// <summary>
		/// Gets the maximum length of the PlcString.
		/// </summary>
		public Int32 Length
		{
			get
			{
				return Type.Length;
			}
		}
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public override String Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// Null is rejected, but an overlong value is truncated rather than rejected. The
				// limit is Type.Length, not MaxLength.
				ArgumentGuard.ArgumentNotNull(value, StringTable.GetString(-305629073), false);
				if (value.Length > Type.Length)
				{
					value = value.Substring(0, Type.Length);
				}
				base.Value = value;
			}
		}
		/// <summary>
		/// Gets the character at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the character position.</param>
		public Char this[Int32 index]
		{
			get
			{
				ArgumentGuard.ArgumentInRange(index, StringTable.GetString(-305631242), 0, Type.Length);
				return Value[index];
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return Value.GetEnumerator();
		}
		/// <summary>
		/// Returns an enumerator that iterates through the characters of the PlcString.
		/// </summary>
		/// <returns>An enumerator that can be used to iterate through the characters of the PlcString.</returns>
		public IEnumerator<Char> GetEnumerator()
		{
			return ((IEnumerable<Char>)Value).GetEnumerator();
		}
		/// <summary>
		/// Returns a <see cref="string" /> that represents the current <see cref="object" />.
		/// </summary>
		/// <returns>A <see cref="string" /> that represents the current <see cref="object" />.</returns>
		public override string ToString()
		{
			string value = Value;
			if (value == null)
			{
				value = StringTable.GetString(-305632163);
			}
			else
			{
				value = StringTable.GetString(-305635968) + value + StringTable.GetString(-305635968);
			}
			if (Type.Name == Name)
			{
				return string.Format(StringTable.GetString(-305632094), Type.Identity, Name, value);
			}
			return string.Format(StringTable.GetString(-305632076), Type.ToString(), Name, value);
		}
		/// <summary>
		/// The length must lie between 0 and MaxLength, and 0 means the length is derived. For
		/// example: (null, 0) gives 254, ("AB", 0) gives 2, ("", 0) gives 254 and ("AB", 10) gives
		/// 10.
		/// </summary>
		internal static Int32 ResolveLength(string? value, Int32 length)
		{
			ArgumentGuard.ArgumentInRange(length, StringTable.GetString(-305633796), 0, MaxLength);
			if (length == 0)
			{
				if (value == null)
				{
					length = MaxLength;
				}
				else if (value.Length > 0)
				{
					length = value.Length;
				}
			}
			// An empty value with a zero length still ends at MaxLength.
			if (length == 0 || length > MaxLength)
			{
				length = MaxLength;
			}
			return length;
		}
		/// <summary>
		/// The read value goes through the setter, so text longer than the type is truncated before
		/// it is returned.
		/// </summary>
		protected override String GetValueCore(PlcDeviceConnection connection)
		{
			Value = connection.ReadString((PlcStringType)Type);
			return Value;
		}
		protected override IPlcValue RelocateCore(PlcAddress address)
		{
			// The relocated copy keeps the declared length, not the length of the current value.
			return new PlcString(address, Name, Value, Type.Length);
		}
		/// <summary>
		/// The write happens before the cache update, so a failing write leaves the local value
		/// unchanged.
		/// </summary>
		protected override void SetValueCore(PlcDeviceConnection connection, String value)
		{
			connection.WriteString((PlcStringType)Type, value);
			Value = value;
		}
	}
}
