/*
 * Holds a record of kind Extended with HeaderLength 8, and moves its body between the record
 * fields and a stream. The base class handles the common header first. The body is one packed byte
 * carrying Category in its top 3 bits and SubCategory in its low 5 bits, then Sequence and
 * Checksum as 16-bit values, then the Marker and Extra bytes. ReadFrom and TryReadFrom parse that
 * body only when the base header length is 8, while WriteTo always emits it after the base header.
 */
using System.IO;

internal sealed class ExtendedHeaderRecord : IRecordItem
{
    private byte _category;
    private byte _subCategory;
    private ushort _sequence;
    private ushort _checksum;
    private byte _marker;
    private byte _extra;

    /// <summary>
    /// Sets the header length and kind that the base class uses and that the read methods check.
    /// </summary>
    public ExtendedHeaderRecord()
    {
        base.HeaderLength = 8;
        base.Kind = DataFormat.Extended;
    }

    public byte Category
    {
        get { return _category; }
        set { _category = value; }
    }

    public byte SubCategory
    {
        get { return _subCategory; }
        set { _subCategory = value; }
    }

    public ushort Sequence
    {
        get { return _sequence; }
        set { _sequence = value; }
    }

    public ushort Checksum
    {
        get { return _checksum; }
        set { _checksum = value; }
    }

    public byte Marker
    {
        get { return _marker; }
        set { _marker = value; }
    }

    public byte Extra
    {
        get { return _extra; }
        set { _extra = value; }
    }

    /// <summary>
    /// The body comes after the base header. Example: a packed byte of 165 (binary 10100101) gives
    /// Category 5 from the top bits 101 and SubCategory 5 from the low bits 00101.
    /// </summary>
    public override void ReadFrom(Stream stream)
    {
        base.ReadFrom(stream);
        // With any other header length the body fields are not read and keep their previous
        // values.
        if (base.HeaderLength == 8)
        {
            byte value = StreamExtensions2.ReadRequiredByte(stream);
            this.Category = (byte)((value & 224) >> 5);
            this.SubCategory = (byte)(value & 31);
            this.Sequence = StreamExtensions2.ReadUInt16(stream);
            this.Checksum = StreamExtensions2.ReadUInt16(stream);
            this.Marker = StreamExtensions2.ReadRequiredByte(stream);
            this.Extra = StreamExtensions2.ReadRequiredByte(stream);
        }
    }

    public override void WriteTo(Stream stream)
    {
        base.WriteTo(stream);
        // Category only round-trips for 0 to 7, and SubCategory only for 0 to 31. The mask drops
        // extra SubCategory bits, and the byte cast drops Category bits shifted past bit 7, so
        // Category 9 with SubCategory 0 is stored as 32 and reads back as Category 1.
        byte value = (byte)((this.Category << 5) | (this.SubCategory & 31));
        stream.WriteByte(value);
        StreamExtensions2.WriteUInt16(stream, this.Sequence);
        StreamExtensions2.WriteUInt16(stream, this.Checksum);
        stream.WriteByte(this.Marker);
        stream.WriteByte(this.Extra);
    }

    /// <summary>
    /// Returns false at the first field the stream cannot supply. Fields parsed before that point
    /// have already been assigned, so a failed call can leave the record partly updated.
    /// </summary>
    public override bool TryReadFrom(Stream stream)
    {
        if (!base.TryReadFrom(stream))
        {
            return false;
        }
        if (base.HeaderLength == 8)
        {
            if (!StreamExtensions2.TryReadByte(stream, out byte value))
            {
                return false;
            }
            this.Category = (byte)((value & 224) >> 5);
            this.SubCategory = (byte)(value & 31);
            if (StreamExtensions2.TryReadUInt16(stream, out ushort value2))
            {
                this.Sequence = value2;
            }
            else
            {
                return false;
            }
            if (StreamExtensions2.TryReadUInt16(stream, out ushort value3))
            {
                this.Checksum = value3;
            }
            else
            {
                return false;
            }
            if (StreamExtensions2.TryReadByte(stream, out byte value4))
            {
                this.Marker = value4;
            }
            else
            {
                return false;
            }
            if (StreamExtensions2.TryReadByte(stream, out byte value5))
            {
                this.Extra = value5;
            }
            else
            {
                return false;
            }
        }
        return true;
    }
}
