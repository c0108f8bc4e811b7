namespace Simatic.Advanced
{
	using System;
	/// <summary>
	/// Represents a <see cref="PlcTime"/> descriptor.
	/// </summary>
	public class PlcTimeInfo : PlcValueInfo<TimeSpan>
	{
		/// <summary>
		/// Creates a new instance of the PlcTimeInfo class.
		/// </summary>
		/// <param name="name">The name.</param>
		public PlcTimeInfo(PlcName name)
			: this(name, PlcTimeType.MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTimeInfo class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		public PlcTimeInfo(PlcName name, TimeSpan initialValue)
			: this(PlcTimeType.Relative, name, initialValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTimeInfo class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		public PlcTimeInfo(PlcIdentity identity, PlcName name)
			: this(PlcTimeType.Of(identity), name, PlcTimeType.MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTimeInfo class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		public PlcTimeInfo(PlcIdentity identity, PlcName name, TimeSpan initialValue)
			: this(PlcTimeType.Of(identity), name, initialValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTimeInfo class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		public PlcTimeInfo(PlcTimeType type, PlcName name)
			: this(type, name, PlcTimeType.MinValue)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcTimeInfo class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		public PlcTimeInfo(PlcTimeType type, PlcName name, TimeSpan initialValue)
			: base(type, name, initialValue)
		{
			// The bounds are the same as PlcTime's. Constructors without an identity use
			// PlcTimeType.Relative as the type, and constructors without a value start at
			// MinValue.
			if (initialValue < PlcTimeType.MinValue || initialValue > PlcTimeType.MaxValue)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(-305636782));
			}
		}

		#region 创建实例方法
		/// <summary>
		/// 创建一个新的 <see cref="PlcTimeInfo"/> 实例。
		/// </summary>
		public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
		{
			ArgumentGuard.ArgumentNotNull(identity, StringTable.GetString(-305632145), false);
			// A member that is already absolute is returned as it is, not copied.
			if (Type.IsAbsolute)
			{
				return this;
			}
			// The new instance checks the initial value's range again.
			return new PlcTimeInfo((PlcTimeType)Type.MakeAbsoluteType(identity), Name, InitialValue);
		}
		#endregion
		#region 重定位方法
		/// <summary>
		/// 创建一个新的 <see cref="PlcTimeInfo"/> 实例。
		/// </summary>
		protected override PlcMemberInfo RelocateCore(PlcType type)
		{
			// Relocation keeps the name and the initial value. The given type must be a
			// PlcTimeOfDay-free PlcTimeType for the cast to succeed.
			return new PlcTimeInfo((PlcTimeType)type, Name, InitialValue);
		}
		#endregion
	}
}
