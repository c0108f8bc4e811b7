/*
 * Holds a record header and moves five of its bytes to and from a stream: version, flags, kind,
 * checksum and reserved, in that order. WriteTo and both readers must keep that order, or data
 * written by one is misread by the other. TryReadFrom is the non-throwing reader and stops at the
 * first byte the stream cannot supply. The label is kept in memory only and is never read or
 * written.
 */
using System.IO;

internal sealed class RecordHeader : IStreamSerializable
{
    private byte version;

    private byte flags;

    /// <summary>
    /// Not part of the stream format, so it keeps whatever value was set before a read.
    /// </summary>
    private string label;

    private EntryKind kind;

    private byte checksum;

    private byte reserved;

    public RecordHeader()
    {
    }

    public byte GetVersion()
    {
        return this.version;
    }

    public void SetVersion(byte value)
    {
        this.version = value;
    }

    public byte GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(byte value)
    {
        this.flags = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public EntryKind GetKind()
    {
        return this.kind;
    }

    public void SetKind(EntryKind value)
    {
        this.kind = value;
    }

    public byte GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(byte value)
    {
        this.checksum = value;
    }

    public byte GetReserved()
    {
        return this.reserved;
    }

    public void SetReserved(byte value)
    {
        this.reserved = value;
    }

    public void ReadFrom(Stream stream)
    {
        this.SetVersion(StreamExtensions2.ReadRequiredByte(stream));
        this.SetFlags(StreamExtensions2.ReadRequiredByte(stream));
        // The byte is cast without a range check, so any value from 0 to 255 becomes an EntryKind,
        // including ones with no named member.
        this.SetKind((EntryKind)StreamExtensions2.ReadRequiredByte(stream));
        this.SetChecksum(StreamExtensions2.ReadRequiredByte(stream));
        this.SetReserved(StreamExtensions2.ReadRequiredByte(stream));
    }

    public void WriteTo(Stream stream)
    {
        stream.WriteByte(this.GetVersion());
        stream.WriteByte(this.GetFlags());
        stream.WriteByte((byte)this.GetKind());
        stream.WriteByte(this.GetChecksum());
        stream.WriteByte(this.GetReserved());
    }

    /// <summary>
    /// Fields are set one by one as each byte arrives, so a false result can leave the header
    /// partly updated.
    /// </summary>
    public bool TryReadFrom(Stream stream)
    {
        byte versionValue;
        if (StreamExtensions2.TryReadByte(stream, out versionValue))
        {
            this.SetVersion(versionValue);
        }
        else
        {
            return false;
        }
        byte flagsValue;
        if (StreamExtensions2.TryReadByte(stream, out flagsValue))
        {
            this.SetFlags(flagsValue);
        }
        else
        {
            // If the stream ends after one byte, version already holds the new value while flags,
            // kind, checksum and reserved keep their old ones.
            return false;
        }
        byte kindValue;
        if (StreamExtensions2.TryReadByte(stream, out kindValue))
        {
            this.SetKind((EntryKind)kindValue);
        }
        else
        {
            return false;
        }
        byte checksumValue;
        if (StreamExtensions2.TryReadByte(stream, out checksumValue))
        {
            this.SetChecksum(checksumValue);
        }
        else
        {
            return false;
        }
        byte reservedValue;
        if (StreamExtensions2.TryReadByte(stream, out reservedValue))
        {
            this.SetReserved(reservedValue);
        }
        else
        {
            return false;
        }
        return true;
    }
}
