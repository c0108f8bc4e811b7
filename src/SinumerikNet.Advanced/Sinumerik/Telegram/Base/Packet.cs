using System;
using System.IO;

/// <summary>
/// Base type
/// </summary>
internal sealed class Packet : IStreamSerializable {
    private ResultCode kind;
    private DataType flag;
    private ushort length;
    private byte[] payload;

    /// <summary>
    /// Constructor
    /// Initial sets an empty payload
    /// </summary>
    public Packet() {
        // empty payload
        this.SetPayload(Array.Empty<byte>());
    }

    /// <summary>
    /// result code
    /// </summary>
    public ResultCode GetKind() { return this.kind; }

    /// <summary>
    /// result code
    /// </summary>
    public void SetKind(ResultCode value) { this.kind = value; }

    /// <summary>
    /// data type
    /// </summary>
    public DataType GetFlag() { return this.flag; }

    /// <summary>
    /// data type
    /// </summary>
    public void SetFlag(DataType value) { this.flag = value; }

    /// <summary>
    /// length of the payload in bytes
    /// </summary>
    public ushort GetLength() { return this.length; }

    /// <summary>
    /// length of the payload in bytes
    /// </summary>
    public void SetLength(ushort value) { this.length = value; }

    /// <summary>
    /// payload
    /// </summary>
    public byte[] GetPayload() { return payload; }

    /// <summary>
    /// set payload
    /// </summary>
    /// <param name="value">array of payload data</param>
    public void SetPayload(byte[] value) { payload = value; }


    /// <summary>
    /// Read data stream to data properties
    /// </summary>
    public void ReadFrom(Stream stream) {
        this.SetKind((ResultCode)StreamExtensions2.ReadRequiredByte(stream));   //  1 byte -  result code
        this.SetFlag((DataType)StreamExtensions2.ReadRequiredByte(stream));     //  1 byte -  data type
        var count = StreamExtensions2.ReadUInt16(stream);                       //  2 bytes - length

        // The flag is read before the length because it sets the scale. For trailer kinds the wire
        // value is eight times the byte count, so 24 on the wire gives a 3-byte payload; any
        // remainder is dropped, so 25 also gives 3.
        if (PeExtensions.IsTrailerKind(this.GetFlag())) count /= 8;

        this.SetLength(count);

        this.SetPayload(StreamExtensions2.ReadBytes(stream, this.GetLength()));  //  n byte (count) -  data
    }

    /// <summary>
    /// Write from data properties to data stream
    /// </summary>
    public void WriteTo(Stream stream) {
        stream.WriteByte((byte)this.GetKind());                  //  1 byte -  result code
        stream.WriteByte((byte)this.GetFlag());                  //  1 byte -  data type
        // This reverses the read scaling. Keep the length at or below 8191 so that the length
        // times 8 still fits the two-byte field.
        if (PeExtensions.IsTrailerKind(this.GetFlag()))
            StreamExtensions2.WriteUInt16(stream, (ushort)(this.GetLength() * 8));    //  2 bytes - length
        else
            StreamExtensions2.WriteUInt16(stream, this.GetLength());                  //  2 bytes - length

        // The whole payload array is written whatever the length says, so the length and the
        // payload must be kept in agreement.
        stream.Write(this.GetPayload());                         //  n byte (count) -  data
    }

    /// <summary>
    /// Read data stream to data properties
    /// </summary>
    /// <returns>TRUE, if data was ready</returns>
    public bool TryReadFrom(Stream stream) {
        // On false, fields read before the failing step keep their new values, so the packet is
        // left partly overwritten.
        if (StreamExtensions2.TryReadByte(stream, out byte resultCode))
            this.SetKind((ResultCode)resultCode);
        else
            return false;

        if (StreamExtensions2.TryReadByte(stream, out byte dataType))
            this.SetFlag((DataType)dataType);
        else
            return false;

        if (StreamExtensions2.TryReadUInt16(stream, out ushort count)) {
            if (PeExtensions.IsTrailerKind(this.GetFlag()))
                this.SetLength((ushort)(count / 8));
            else
                this.SetLength(count);
        }
        else
            return false;

        if (StreamExtensions2.TryReadBytesWithinLength(stream, this.GetLength(), out var data))
            this.SetPayload(data);
        else
            return false;

        return true;
    }
}
