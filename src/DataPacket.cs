/*
 * Reads and writes a packet laid out as a one-byte kind, a one-byte flags value, a 16-bit length
 * and then that many payload bytes, with each field held behind a get/set pair. Deserialize and
 * TryDeserialize read the fields in that order through the StreamExtensions2 helpers, and
 * Serialize writes them in the same order, so the reading and writing code must change together.
 * The IStreamSerializable members only forward to these three methods.
 */
using System;
using System.IO;

internal sealed class DataPacket : IStreamSerializable
{
    void IStreamSerializable.ReadFrom(System.IO.Stream stream) => Deserialize(stream);

    void IStreamSerializable.WriteTo(System.IO.Stream stream) => Serialize(stream);

    bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => TryDeserialize(stream);

    private ResultCode kind;
    private DataType flags;
    private ushort length;
    private byte[] payload;

    public DataPacket()
    {
        // Starts with an empty payload rather than null, so Serialize on a fresh packet writes
        // just the four header bytes: kind 0, flags 0 and length 0.
        this.SetPayload(Array.Empty<byte>());
    }

    public ResultCode GetKind()
    {
        return this.kind;
    }

    public void SetKind(ResultCode value)
    {
        this.kind = value;
    }

    public DataType GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(DataType value)
    {
        this.flags = value;
    }

    public ushort GetLength()
    {
        return this.length;
    }

    public void SetLength(ushort value)
    {
        this.length = value;
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    public void Deserialize(Stream stream)
    {
        this.SetKind((ResultCode)StreamExtensions2.ReadRequiredByte(stream));
        this.SetFlags((DataType)StreamExtensions2.ReadRequiredByte(stream));
        this.SetLength(StreamExtensions2.ReadUInt16(stream));
        // The payload size comes from the length field just read, so a length of 0 reads no
        // payload bytes.
        this.SetPayload(StreamExtensions2.ReadBytes(stream, (int)this.GetLength()));
    }

    public void Serialize(Stream stream)
    {
        stream.WriteByte((byte)this.GetKind());
        stream.WriteByte((byte)this.GetFlags());
        // The stored length is written as it is and is not taken from the payload, so callers must
        // keep the two equal or a reader will take a different number of payload bytes than were
        // written.
        StreamExtensions2.WriteUInt16(stream, this.GetLength());
        stream.Write((ReadOnlySpan<byte>)this.GetPayload());
    }

    /// <summary>
    /// Returns false as soon as any field can't be read, but fields read before that point stay
    /// set, so a failed call can leave this packet partly updated.
    /// </summary>
    public bool TryDeserialize(Stream stream)
    {
        if (StreamExtensions2.TryReadByte(stream, out byte kindByte))
        {
            this.SetKind((ResultCode)kindByte);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadByte(stream, out byte flagsByte))
        {
            this.SetFlags((DataType)flagsByte);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadUInt16(stream, out ushort value))
        {
            this.SetLength(value);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadBytesWithinLength(stream, (int)value, out byte[] bytes))
        {
            this.SetPayload(bytes);
        }
        else
        {
            return false;
        }
        return true;
    }
}
