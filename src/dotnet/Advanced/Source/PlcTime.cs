namespace Simatic.Advanced
{
	using System;
	/// <summary>
	/// Represents a IEC-1131 data type TIME.
	/// </summary>
	public class PlcTime : PlcValue<TimeSpan>
	{
		/// <summary>
		/// Gets the maximum value.
		/// </summary>
		public static readonly TimeSpan MaxValue = PlcTimeType.MaxValue;
		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		public static readonly TimeSpan MinValue = PlcTimeType.MinValue;
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="identity">The address of the variable.</param>
		public PlcTime(PlcIdentity identity)
			: this(identity, MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="type">The type of the variable.</param>
		public PlcTime(PlcTimeType type)
			: this(type, MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="identity">The address of the variable.</param>
		/// <param name="value">The initial value.</param>
		public PlcTime(PlcIdentity identity, TimeSpan value)
			: this(PlcTimeType.Of(identity), value)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="value">The initial value.</param>
		public PlcTime(PlcTimeType type, TimeSpan value)
			: base(type, value)
		{
			// The range is checked after the base constructor has taken the value. An out-of-range
			// value throws instead of being clamped. Constructors without a value start at
			// MinValue.
			if (value < MinValue || value > MaxValue)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-305636749));
			}
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="identity">The address of the variable.</param>
		/// <param name="name">The name.</param>
		public PlcTime(PlcIdentity identity, PlcName name)
			: this(identity, name, MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="type">The type of the variable.</param>
		/// <param name="name">The name.</param>
		public PlcTime(PlcTimeType type, PlcName name)
			: this(type, name, MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="identity">The address of the variable.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The initial value.</param>
		public PlcTime(PlcIdentity identity, PlcName name, TimeSpan value)
			: this(PlcTimeType.Of(identity), name, value)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTime class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The initial value.</param>
		public PlcTime(PlcTimeType type, PlcName name, TimeSpan value)
			: base(type, name, value)
		{
			// Checked in the same way as the constructor without a name.
			if (value < MinValue || value > MaxValue)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-305636792));
			}
		}
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override TimeSpan Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				ArgumentGuard.ArgumentNotNull(value, StringTable.GetString(-305629073), false);
				// An out-of-range value throws; the bounds come from PlcTimeType.
				if (value < MinValue || value > MaxValue)
				{
					throw new ArgumentOutOfRangeException(StringTable.GetString(-305636795));
				}
				base.Value = value;
			}
		}
		/// <summary>
		/// Determines whether the specified value is valid.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns><c>true</c> if the specified value is valid; otherwise, <c>false</c>.</returns>
		public override Boolean IsValidValue(Object value)
		{
			// The base check runs first, so the cast to TimeSpan is only made for values the base
			// accepts.
			bool isValid = base.IsValidValue(value);
			if (isValid)
			{
				var timeValue = (TimeSpan)value;
				isValid = timeValue >= MinValue && timeValue <= MaxValue;
			}
			return isValid;
		}
		protected override TimeSpan GetValueCore(PlcDeviceConnection connection)
		{
			// The value read goes through the setter, so its range is checked again.
			Value = connection.ReadTime((PlcTimeType)Type);
			return Value;
		}
		protected override IPlcValue RelocateCore(PlcAddress address)
		{
			// The relocated copy keeps the name and the current value.
			return new PlcTime(address, Name, Value);
		}
		protected override void SetValueCore(PlcDeviceConnection connection, TimeSpan value)
		{
			// The write happens before the cache update, so a failing write leaves the local value
			// unchanged.
			connection.WriteTime((PlcTimeType)Type, value);
			Value = value;
		}
	}
}
