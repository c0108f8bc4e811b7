namespace Simatic.Advanced
{
	using System;
	/// <summary>
	/// Represents a type used with a <see cref="PlcString"/>.
	/// </summary>
	public class PlcStringType : PlcValueType
	{
		/// <summary>
		/// Specifies the maximum string length.
		/// </summary>
		public const Int32 MaxLength = PlcString.MaxLength;
		/// <summary>
		/// Specifies the minimum string length.
		/// </summary>
		public const Int32 MinLength = PlcString.MinLength;
		/// <summary>
		/// The constructor is internal, so outside code obtains instances through the Of factories.
		/// </summary>
		internal PlcStringType(PlcTypeDefinition type)
			: base(type)
		{
		}
		/// <summary>
		/// Gets the default value.
		/// </summary>
		public override Object DefaultValue
		{
			// The default is an empty string rather than null, which matches what the PlcString
			// constructors use.
			get
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Returns a <see cref="PlcStringType"/> of the specified length.
		/// </summary>
		/// <param name="length">The length.</param>
		public static PlcStringType Of(Int32 length)
		{
			// The length is not checked here. PlcString and PlcStringInfo run ResolveLength before
			// calling these factories.
			return (PlcStringType)Of(PlcTypeCode.String, typeof(String), length);
		}
		/// <summary>
		/// Returns a <see cref="PlcStringType"/> of the specified length.
		/// </summary>
		/// <param name="identity">The identity.</param>
		/// <param name="length">The length.</param>
		public static PlcStringType Of(PlcIdentity identity, Int32 length)
		{
			return (PlcStringType)Of(PlcTypeCode.String, typeof(String), identity, length);
		}
		/// <summary>
		/// Returns a <see cref="PlcStringType"/> of the specified length.
		/// </summary>
		/// <param name="identity">The identity.</param>
		/// <param name="name">The name.</param>
		/// <param name="length">The length.</param>
		public static PlcStringType Of(PlcIdentity identity, PlcName name, Int32 length)
		{
			return (PlcStringType)Of(PlcTypeCode.String, typeof(String), identity, name, length);
		}

		#region 创建实例方法
		/// <summary>
		/// 创建一个 <see cref="PlcString"/> 类型的新变量。
		/// </summary>
		public override IPlcEntity CreateEntity()
		{
			// The new entity starts with an empty value.
			return new PlcString(this);
		}
		#endregion
	}
}
