/*
 * Reads and writes a record item whose body follows the base class's own data: a flags byte, two
 * 16-bit fields, a priority byte and a 3-byte address. The 24-bit address packs a word index in
 * bits 3–18 and a bit index in bits 0–2. The index accessors rebuild the whole address through
 * GetAddressValue and SetAddressValue. ReadFrom and TryReadFrom parse the body only when
 * HeaderLength is 10 after the base read, while WriteTo emits it regardless.
 */
using System;
using System.IO;

internal sealed class PlcMessageHeader : IRecordItem
{
    private byte _flags;
    private ushort _length;
    private ushort _sequence;
    private byte _priority;
    private byte[] _addressBytes;

    public PlcMessageHeader()
    {
        base.HeaderLength = 10;
        base.Kind = DataFormat.S7Any;
        // Starts with three zero bytes so the address and index accessors work before any read.
        SetAddressBytes(new byte[3]);
    }

    public byte GetFlags()
    {
        return _flags;
    }

    public void SetFlags(byte value)
    {
        _flags = value;
    }

    public ushort GetLength()
    {
        return _length;
    }

    public void SetLength(ushort value)
    {
        _length = value;
    }

    public ushort GetSequence()
    {
        return _sequence;
    }

    public void SetSequence(ushort value)
    {
        _sequence = value;
    }

    public byte GetPriority()
    {
        return _priority;
    }

    public void SetPriority(byte value)
    {
        _priority = value;
    }

    public byte[] GetAddressBytes()
    {
        return _addressBytes;
    }

    public void SetAddressBytes(byte[] value)
    {
        // Keeps the array by reference, so SetAddressValue later writes into the caller's array;
        // the address getters need at least three elements.
        _addressBytes = value;
    }

    public uint GetAddressValue()
    {
        byte[] address = GetAddressBytes();
        // Big-endian over three bytes: 00 00 2B gives 0x2B = 43.
        return (uint)(address[0] << 16 | address[1] << 8 | address[2]);
    }

    public void SetAddressValue(uint value)
    {
        byte[] address = GetAddressBytes();
        address[0] = (byte)(value >> 16);
        address[1] = (byte)(value >> 8);
        address[2] = (byte)value;
    }

    public ushort GetWordIndex()
    {
        // Keeps bits 3–18 and shifts them down; address 43 (binary 101011) gives word 5.
        return (ushort)((GetAddressValue() & 0x7FFF8u) >> 3);
    }

    public void SetWordIndex(ushort value)
    {
        // Combines the new word with the current bit index: word 5 and bit 3 give 5<<3 | 3 = 43.
        // Bits 19–23 of the old address are not carried over and become zero.
        SetAddressValue((uint)value << 3 & 0x7FFF8u | GetBitIndex());
    }

    public byte GetBitIndex()
    {
        return (byte)(GetAddressValue() & 7u);
    }

    public void SetBitIndex(byte value)
    {
        // Masks the bit to 0–7, so passing 9 stores bit 1; like SetWordIndex, this clears bits
        // 19–23.
        SetAddressValue((uint)GetWordIndex() << 3 | value & 7u);
    }

    public override void ReadFrom(Stream stream)
    {
        base.ReadFrom(stream);
        // The body fields are parsed only when the base read leaves the header length at 10.
        if (base.HeaderLength == 10)
        {
            SetFlags(StreamExtensions2.ReadRequiredByte(stream));
            SetLength(StreamExtensions2.ReadUInt16(stream));
            SetSequence(StreamExtensions2.ReadUInt16(stream));
            SetPriority(StreamExtensions2.ReadRequiredByte(stream));
            SetAddressBytes(StreamExtensions2.ReadBytes(stream, 3));
        }
    }

    public override void WriteTo(Stream stream)
    {
        base.WriteTo(stream);
        stream.WriteByte(GetFlags());
        StreamExtensions2.WriteUInt16(stream, GetLength());
        StreamExtensions2.WriteUInt16(stream, GetSequence());
        stream.WriteByte(GetPriority());
        // Writes exactly three address bytes: a shorter array is zero-padded on the right and a
        // longer one is truncated.
        byte[] padded = new byte[3];
        byte[] address = GetAddressBytes();
        Array.Copy(address, padded, Math.Min(address.Length, padded.Length));
        stream.Write(padded, 0, padded.Length);
    }

    public override bool TryReadFrom(Stream stream)
    {
        if (!base.TryReadFrom(stream))
        {
            return false;
        }

        if (base.HeaderLength == 10)
        {
            // Fields are read in wire order. The first one that cannot be read returns false, and
            // fields already set in this call keep their new values.
            if (StreamExtensions2.TryReadByte(stream, out byte flags))
            {
                SetFlags(flags);
            }
            else
            {
                return false;
            }

            if (StreamExtensions2.TryReadUInt16(stream, out ushort length))
            {
                SetLength(length);
            }
            else
            {
                return false;
            }

            if (StreamExtensions2.TryReadUInt16(stream, out ushort sequence))
            {
                SetSequence(sequence);
            }
            else
            {
                return false;
            }

            if (StreamExtensions2.TryReadByte(stream, out byte priority))
            {
                SetPriority(priority);
            }
            else
            {
                return false;
            }

            if (StreamExtensions2.TryReadBytesWithinLength(stream, 3, out byte[] address))
            {
                SetAddressBytes(address);
            }
            else
            {
                return false;
            }
        }

        return true;
    }
}
