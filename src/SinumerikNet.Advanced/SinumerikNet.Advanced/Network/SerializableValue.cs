using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

/// <summary>
/// A value of an integral type written in the 7-bit variable-length coding of <see cref="ValueSerializer" />.
/// </summary>
internal struct SerializableValue<T> where T : struct
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private T value;

	/// <summary>
	/// Initializes a new instance of the <see cref="SerializableValue{T}" /> struct.
	/// </summary>
	public SerializableValue(T value)
	{
		this.value = value;
	}

	/// <summary>Gets the value.</summary>
	public T GetValue()
	{
		return this.value;
	}

	/// <summary>Gets a value indicating whether <typeparamref name="T" /> is an integral type (only these are coded).</summary>
	public bool IsInteger()
	{
		Type type = typeof(T);
		return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort)
			|| type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong);
	}

	/// <summary>Gets a value indicating whether <typeparamref name="T" /> is a signed integral type (coded with a sign bit).</summary>
	public bool IsOddInteger()
	{
		Type type = typeof(T);
		return type == typeof(sbyte) || type == typeof(short) || type == typeof(int) || type == typeof(long);
	}

	/// <summary>Gets the size of <typeparamref name="T" /> in bytes.</summary>
	public int GetSize()
	{
		return Unsafe.SizeOf<T>();
	}

	/// <summary>Gets the value as a 64-bit integer.</summary>
	public long GetInt64()
	{
		object boxed = this.value;
		if (boxed is ulong unsigned)
		{
			return unchecked((long)unsigned);
		}
		return Convert.ToInt64(boxed);
	}

	/// <summary>Reads the value from the stream.</summary>
	public void ReadFrom(Stream stream)
	{
		this = ValueSerializer.ReadOptional<T>(stream);
	}

	/// <summary>Reads the value from the stream.</summary>
	public Task ReadFromAsync(Stream stream)
	{
		this = ValueSerializer.ReadOptional<T>(stream);
		return Task.CompletedTask;
	}

	/// <summary>Writes the value to the stream.</summary>
	public void WriteTo(Stream stream)
	{
		ValueSerializer.WriteOptional(stream, this);
	}

	/// <summary>Writes the value to the stream.</summary>
	public Task WriteToAsync(Stream stream)
	{
		return ValueSerializer.WriteOptionalAsync(stream, this);
	}
}
