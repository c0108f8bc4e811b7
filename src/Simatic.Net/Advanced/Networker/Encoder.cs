using System;

/// <summary>
/// Converts values of the type <typeparamref name="T"/> to and from their byte representation.
/// </summary>
/// <typeparam name="T">The type of the values.</typeparam>
/// <seealso cref="SerializerBase{T}"/>
/// <seealso cref="StringEncoder"/>
internal abstract class Encoder<T>
{
    /// <summary>Gets the number of bytes that represent the specified value.</summary>
    /// <param name="value">The value.</param>
    /// <returns>The number of bytes.</returns>
    public virtual int GetSize(T value)
    {
        throw new NotSupportedException();
    }

    /// <summary>Gets the bytes that represent the specified value.</summary>
    /// <param name="value">The value.</param>
    /// <returns>The bytes that represent the value.</returns>
    public virtual byte[] Encode(T value)
    {
        throw new NotSupportedException();
    }

    /// <summary>Gets the value represented by the specified bytes.</summary>
    /// <param name="data">The bytes.</param>
    /// <returns>The value.</returns>
    public T Decode(byte[] data)
    {
        return ReadValue(data);
    }

    /// <summary>Gets the value represented by the bytes at the specified offset.</summary>
    /// <param name="data">The bytes.</param>
    /// <param name="offset">The offset of the first byte of the value.</param>
    /// <returns>The value.</returns>
    public T DecodeAt(byte[] data, int offset)
    {
        return ReadValueAt(data, offset);
    }

    /// <summary>Reads the value represented by the specified bytes.</summary>
    /// <param name="data">The bytes.</param>
    /// <returns>The value.</returns>
    public virtual T ReadValue(byte[] data)
    {
        return ReadValueAt(data, 0);
    }

    /// <summary>Reads the value represented by the bytes at the specified offset.</summary>
    /// <param name="data">The bytes.</param>
    /// <param name="offset">The offset of the first byte of the value.</param>
    /// <returns>The value.</returns>
    public virtual T ReadValueAt(byte[] data, int offset)
    {
        throw new NotSupportedException();
    }
}
