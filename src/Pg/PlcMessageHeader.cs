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
        base.b((byte)10);
        base.a(DataFormat.S7Any);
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
        _addressBytes = value;
    }

    public uint GetAddressValue()
    {
        byte[] address = GetAddressBytes();
        byte[] buffer = new byte[4];
        Array.Copy(address, 0, buffer, 1, Math.Min(address.Length, buffer.Length));
        return BitConverter.ToUInt32(buffer, 0);
    }

    public void SetAddressValue(uint value)
    {
        byte[] address = GetAddressBytes();
        byte[] buffer = BitConverter.GetBytes(value);
        Array.Copy(buffer, 1, address, 0, Math.Min(address.Length, buffer.Length));
    }

    public ushort GetWordIndex()
    {
        return (ushort)((GetAddressValue() & 0x7FFF8u) >> 3);
    }

    public void SetWordIndex(ushort value)
    {
        SetAddressValue((uint)value << 3 & 0x7FFF8u | GetBitIndex());
    }

    public byte GetBitIndex()
    {
        return (byte)(GetAddressValue() & 7u);
    }

    public void SetBitIndex(byte value)
    {
        SetAddressValue((uint)GetWordIndex() << 3 | value & 7u);
    }

    public override void Deserialize(Stream stream)
    {
        base.Deserialize(stream);
        if (base.b() == 10)
        {
            SetFlags(StreamExtensions2.ReadRequiredByte(stream));
            SetLength(StreamExtensions2.ReadUInt16(stream));
            SetSequence(StreamExtensions2.ReadUInt16(stream));
            SetPriority(StreamExtensions2.ReadRequiredByte(stream));
            SetAddressBytes(StreamExtensions2.ReadBytes(stream, 3));
        }
    }

    public override void Serialize(Stream stream)
    {
        base.Serialize(stream);
        stream.WriteByte(GetFlags());
        StreamExtensions2.WriteUInt16(stream, GetLength());
        StreamExtensions2.WriteUInt16(stream, GetSequence());
        stream.WriteByte(GetPriority());
        byte[] padded = new byte[3];
        byte[] address = GetAddressBytes();
        Array.Copy(address, padded, Math.Min(address.Length, padded.Length));
        stream.Write(padded, 0, padded.Length);
    }

    public override bool TryDeserialize(Stream stream)
    {
        if (!base.TryDeserialize(stream))
        {
            return false;
        }

        if (base.b() == 10)
        {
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
