/*
 * Extends the base frame header with a four-byte tail: a status byte, an active flag byte and a
 * 16-bit PlcError code. ReadFrom reads the tail and throws on failure, TryReadFrom reads it
 * without throwing, and WriteTo writes it. Both readers stop right after the header when Kind()
 * reports Notification. The accessor names do not match the fields they touch: Signature and
 * Version(byte) use status, Version() and SetActive use active, and Checksum and SetAddress use
 * address.
 */
using System.IO;

internal abstract class ExtendedRecord : FrameHeader
{
    public ExtendedRecord()
    {
    }

    public byte Signature()
    {
        return this.status;
    }

    public void Version(byte value)
    {
        this.status = value;
    }

    public bool Version()
    {
        return this.active;
    }

    public void SetActive(bool value)
    {
        this.active = value;
    }

    public PlcError Checksum()
    {
        return this.address;
    }

    public void SetAddress(PlcError value)
    {
        this.address = value;
    }

    public override void ReadFrom(Stream stream)
    {
        base.ReadFrom(stream);
        // Notification frames carry only the header, so the tail fields keep whatever values they
        // already held.
        if (this.Kind() == ConfigItemKind.Notification) {
            return;
        }
        this.Version(StreamExtensions2.ReadRequiredByte(stream));
        // The flag is stored inverted: a wire byte of 0 means active, and any other value means
        // inactive.
        this.SetActive(StreamExtensions2.ReadRequiredByte(stream) == 0);
        this.SetAddress((PlcError)StreamExtensions2.ReadUInt16(stream));
    }

    public override void WriteTo(Stream stream)
    {
        base.WriteTo(stream);
        stream.WriteByte(this.Signature());
        // Mirrors the inverted read, writing 0 for active and 1 for inactive, so reading back what
        // was written restores the same flag.
        stream.WriteByte(this.Version() ? (byte) 0 : (byte) 1);
        StreamExtensions2.WriteUInt16(stream, (ushort)this.Checksum());
    }

    public override bool TryReadFrom(Stream stream)
    {
        if (!base.TryReadFrom(stream)) {
            return false;
        }
        if (this.Kind() == ConfigItemKind.Notification) {
            return true;
        }
        byte statusValue;
        // Returns false at the first field that cannot be read, and fields read before that keep
        // their new values.
        if (StreamExtensions2.TryReadByte(stream, out statusValue)) {
            this.Version(statusValue);
        } else {
            return false;
        }
        byte activeValue;
        if (StreamExtensions2.TryReadByte(stream, out activeValue)) {
            this.SetActive(activeValue == 0);
        } else {
            return false;
        }
        ushort addressValue;
        if (StreamExtensions2.TryReadUInt16(stream, out addressValue)) {
            this.SetAddress((PlcError)addressValue);
        } else {
            return false;
        }
        return true;
    }

    private byte status;

    private bool active;

    private PlcError address;
}
