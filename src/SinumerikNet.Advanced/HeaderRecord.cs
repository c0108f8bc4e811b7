/*
 * Reads and writes a header of six single bytes followed by a 32-bit Length stored as an
 * OptionCode. In order, the single bytes are the version, a layout byte that must equal 8 for the
 * rest to be parsed, Kind, a spare byte, Flags, and another spare byte. ReadFrom uses the
 * required-read helpers, while TryReadFrom returns false as soon as a value is missing.
 */
using System;
using System.IO;

internal sealed class HeaderRecord : IStreamSerializable
{
    private byte _version;
    private DataFormat _kind;
    private HeaderFlags _flags;
    private OptionCode _length;

    public HeaderRecord()
    { }

    public byte Version
    {
        get { return _version; }
        set { _version = value; }
    }

    public DataFormat Kind
    {
        get { return _kind; }
        set { _kind = value; }
    }

    public HeaderFlags Flags
    {
        get { return _flags; }
        set { _flags = value; }
    }

    public OptionCode Length
    {
        get { return _length; }
        set { _length = value; }
    }

    /// <summary>
    /// Version is always assigned. If the second byte is not 8, reading stops there and Kind, Flags
    /// and Length keep their old values.
    /// </summary>
    public void ReadFrom(Stream stream)
    {
        this.Version = StreamExtensions2.ReadRequiredByte(stream);
        if (StreamExtensions2.ReadRequiredByte(stream) == 8)
        {
            this.Kind = (DataFormat)StreamExtensions2.ReadRequiredByte(stream);
            // The spare bytes are read only to advance the stream, and their values are not
            // checked.
            StreamExtensions2.ReadRequiredByte(stream);
            this.Flags = (HeaderFlags)StreamExtensions2.ReadRequiredByte(stream);
            StreamExtensions2.ReadRequiredByte(stream);
            this.Length = (OptionCode)StreamExtensions2.ReadUInt32(stream);
        }
    }

    public void WriteTo(Stream stream)
    {
        stream.WriteByte(this.Version);
        // WriteTo always writes the layout byte 8, so ReadFrom reads its output back in full. The
        // two spare bytes are written as 0 and 52 but ignored on reading.
        stream.WriteByte(8);
        stream.WriteByte((byte)this.Kind);
        stream.WriteByte(0);
        stream.WriteByte((byte)this.Flags);
        stream.WriteByte(52);
        StreamExtensions2.WriteUInt32(stream, (uint)this.Length);
    }

    /// <summary>
    /// Follows the same layout and rules as ReadFrom, but returns false at the first value the
    /// stream cannot supply, with earlier fields already updated.
    /// </summary>
    public bool TryReadFrom(Stream stream)
    {
        byte value;
        if (StreamExtensions2.TryReadByte(stream, out value))
        {
            this.Version = value;
        }
        else
        {
            return false;
        }
        if (!StreamExtensions2.TryReadByte(stream, out byte value2))
        {
            return false;
        }
        if (value2 == 8)
        {
            if (StreamExtensions2.TryReadByte(stream, out byte value3))
            {
                this.Kind = (DataFormat)(value3);
            }
            else
            {
                return false;
            }
            // value5 is a scratch variable used for both spare bytes; these reads only advance the
            // stream.
            if (!StreamExtensions2.TryReadByte(stream, out byte value5))
            {
                return false;
            }
            if (StreamExtensions2.TryReadByte(stream, out byte value4))
            {
                this.Flags = (HeaderFlags)(value4);
            }
            else
            {
                return false;
            }
            if (!StreamExtensions2.TryReadByte(stream, out value5))
            {
                return false;
            }
            if (StreamExtensions2.TryReadUInt32(stream, out uint value6))
            {
                this.Length = (OptionCode)(value6);
            }
            else
            {
                return false;
            }
        }
        return true;
    }
}
