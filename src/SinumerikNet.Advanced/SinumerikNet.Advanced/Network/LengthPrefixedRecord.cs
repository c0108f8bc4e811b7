/// <summary>
/// 记录,不足5字节时以附加数据补齐
/// </summary>
internal abstract class LengthPrefixedRecord : IStreamSerializable
{
    /// <summary>
    /// The interface members route to the public header methods, so callers through
    /// IStreamSerializable get the same five-byte minimum as direct callers.
    /// </summary>
    void IStreamSerializable.ReadFrom(System.IO.Stream stream) => ReadHeader(stream);

    void IStreamSerializable.WriteTo(System.IO.Stream stream) => WriteHeader(stream);

    bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => TryReadHeader(stream);

    /// <summary>
    /// Holds the filler bytes consumed after a body shorter than five bytes; it stays unset when
    /// the body already reaches five bytes.
    /// </summary>
    private byte[] payload;

    public LengthPrefixedRecord() { }
    public byte[] GetPayload() => payload;
    public void SetPayload(byte[] value) => payload = value;
    public void ReadHeader(System.IO.Stream stream)
    {
        // The start position is recorded so the bytes the subclass body consumed can be measured,
        // which needs a seekable stream.
        long _position = stream.Position;
        this.ReadBody(stream);
        long _datapart = stream.Position - _position;
        if (_datapart < 5)
        {
            // Example: a 2-byte body leaves 3 filler bytes to read and keep as the payload.
            var _header = new byte[5 - _datapart];
            stream.Read(_header, 0, _header.Length);
            this.SetPayload(_header);
        }
    }
    public void WriteHeader(System.IO.Stream stream)
    {
        long _position = stream.Position;
        this.WriteBody(stream);
        long _datapart = stream.Position - _position;
        // Pads the output to five bytes with zeros rather than the stored payload; a body of 5 or
        // more bytes gets no padding.
        if (_datapart < 5)
            stream.Write(new byte[5 - _datapart]);
    }
    public bool TryReadHeader(System.IO.Stream stream)
    {
        long _position = stream.Position;
        if (this.TryReadBody(stream) == false)
            return false;
        long _datapart = stream.Position - _position;
        if (_datapart < 5)
        {
            // If the remaining filler bytes cannot be read, the whole read reports failure.
            if (StreamExtensions2.TryReadBytesWithinLength(stream, 5 - (int)_datapart, out var _header))
            {
                this.SetPayload(_header);
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Subclasses override these hooks for their own fields; the defaults consume and write
    /// nothing, so a bare record is five filler bytes.
    /// </summary>
    protected virtual void ReadBody(System.IO.Stream stream)
    {
    }
    protected virtual void WriteBody(System.IO.Stream stream)
    {

    }
    protected virtual bool TryReadBody(System.IO.Stream stream)
    {
        return true;
    }
}
