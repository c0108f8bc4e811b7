namespace Simatic.Advanced
{
	using System;
	/// <summary>
	/// Represents a <see cref="PlcString"/> descriptor.
	/// </summary>
	public class PlcStringInfo : PlcValueInfo<String>
	{
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="length">The length.</param>
		public PlcStringInfo(PlcName name, Int32 length)
			: this(name, string.Empty, length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		public PlcStringInfo(PlcName name, string? initialValue)
			: this(name, initialValue ?? string.Empty, (initialValue ?? string.Empty).Length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		/// <param name="length">The length.</param>
		public PlcStringInfo(PlcName name, string? initialValue, Int32 length)
			: this(PlcStringType.Of(PlcString.ResolveLength(initialValue, length)), name, initialValue ?? string.Empty)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="length">The length.</param>
		public PlcStringInfo(PlcIdentity identity, PlcName name, Int32 length)
			: this(identity, name, string.Empty, length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		public PlcStringInfo(PlcIdentity identity, PlcName name, string? initialValue)
			: this(identity, name, initialValue, (initialValue ?? string.Empty).Length)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="identity">The address.</param>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		/// <param name="length">The length.</param>
		public PlcStringInfo(PlcIdentity identity, PlcName name, string? initialValue, Int32 length)
			: this(PlcStringType.Of(identity, PlcString.ResolveLength(initialValue, length)), name, initialValue ?? string.Empty)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		public PlcStringInfo(PlcStringType type, PlcName name)
			: this(type, name, string.Empty)
		{
		}
		/// <summary>
		/// Creates a new instance of the PlcStringInfo class.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		/// <param name="initialValue">The initial value.</param>
		public PlcStringInfo(PlcStringType type, PlcName name, string? initialValue)
			: base(type, name, initialValue ?? string.Empty)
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

		#region 重写 ToString 方法
		/// <summary>
		/// 重写 ToString 方法，优先采用 InitialValue 属性。
		/// </summary>
		public override string ToString()
		{
			// This uses the same layout as PlcString.ToString, but shows InitialValue. The
			// constructors pass an empty string in place of null.
			string value = InitialValue;
			if (value == null)
			{
				value = StringTable.GetString(-305632163);
			}
			else
			{
				value = StringTable.GetString(-305635968) + value + StringTable.GetString(-305635968);
			}
			// When the type carries the member's own name, only the identity is shown; otherwise
			// the full type text is shown.
			if (Type.Name == Name)
			{
				return string.Format(StringTable.GetString(-305632094), Type.Identity, Name, value);
			}
			return string.Format(StringTable.GetString(-305632076), Type.ToString(), Name, value);
		}
		#endregion
		#region 创建实例方法
		/// <summary>
		/// 创建一个新的 <see cref="PlcStringInfo"/> 实例。
		/// </summary>
		public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
		{
			ArgumentGuard.ArgumentNotNull(identity, StringTable.GetString(-305632145), false);
			// A member that is already absolute is returned as it is, not copied.
			if (Type.IsAbsolute)
			{
				return this;
			}
			// The length travels with the type made absolute at the given identity. The initial
			// value is passed to the constructor and also assigned through the initializer.
			return new PlcStringInfo((PlcStringType)Type.MakeAbsoluteType(identity), Name, InitialValue) { InitialValue = InitialValue };
		}
		#endregion
		#region 重定位方法
		/// <summary>
		/// 创建一个新的 <see cref="PlcStringInfo"/> 实例。
		/// </summary>
		protected override PlcMemberInfo RelocateCore(PlcType type)
		{
			// Relocation keeps the name and the initial value. The given type must be a
			// PlcStringType for the cast to succeed.
			return new PlcStringInfo((PlcStringType)type, Name, InitialValue);
		}
		#endregion
	}
}
