/*
 * Models PLC wire packets and a tag node. Header is a ten-byte record: protocol, a fixed marker
 * byte 8, function, a byte packing a three-bit kind with a five-bit index, two UInt16 fields
 * (offset and length), sequence and checksum. Header can be read directly or through a Try path
 * that returns false as soon as any read fails. ResultPacket adds a result-code byte and a
 * data-type byte in front of the base list's items, and reports items only on success. PlcTagNode
 * builds read and write requests from its type and value and hands responses to PlcItemBinder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Session whose packet type is fixed to ResultPacket of the request type, so replies carry a
/// result code and data type.
/// </summary>
internal sealed class ReadSession<request, respond> : LicenseGroup<ResultPacket<request>, request, respond>
    where request : LicenseHeader, new()
    where respond : IStreamSerializable, new()
{
    public ReadSession()
    {
        this.d().a(default(ConfigFlag));
    }
}

/// <summary>
/// Serialize writes exactly the fields that Deserialize and TryDeserialize read, in the same order,
/// so a written header round-trips.
/// </summary>
internal sealed class Header : IStreamSerializable
{
    void IStreamSerializable.ReadFrom(System.IO.Stream stream) => Deserialize(stream);

    void IStreamSerializable.WriteTo(System.IO.Stream stream) => Serialize(stream);

    bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => TryDeserialize(stream);

    private byte protocol;
    private DataFormat function;
    private byte kind;
    private byte index;
    private ushort offset;
    private ushort length;
    private byte sequence;
    private byte checksum;

    public Header()
    {
    }

    public byte Protocol()
    {
        return this.protocol;
    }
    public void Protocol(byte value)
    {
        this.protocol = value;
    }
    public DataFormat Function()
    {
        return this.function;
    }
    public void Function(DataFormat value)
    {
        this.function = value;
    }
    public byte Kind()
    {
        return this.kind;
    }
    public void Kind(byte value)
    {
        this.kind = value;
    }
    public byte Index()
    {
        return this.index;
    }
    public void Index(byte value)
    {
        this.index = value;
    }
    public ushort Offset()
    {
        return this.offset;
    }
    public void Offset(ushort value)
    {
        this.offset = value;
    }
    public ushort Length()
    {
        return this.length;
    }
    public void Length(ushort value)
    {
        this.length = value;
    }
    public byte Sequence()
    {
        return this.sequence;
    }
    public void Sequence(byte value)
    {
        this.sequence = value;
    }
    public byte Checksum()
    {
        return this.checksum;
    }
    public void Checksum(byte value)
    {
        this.checksum = value;
    }

    /// <summary>
    /// Reads fields in wire order. Only Protocol is always assigned; the rest are read only when
    /// the marker matches.
    /// </summary>
    public void Deserialize(Stream stream)
    {
        this.Protocol(StreamExtensions2.ReadRequiredByte(stream));
        // When the second byte is not 8, reading stops after two bytes and every field except
        // Protocol keeps its earlier value.
        if (StreamExtensions2.ReadRequiredByte(stream) == (byte)8)
        {
            this.Function((DataFormat)StreamExtensions2.ReadRequiredByte(stream));
            byte bits = StreamExtensions2.ReadRequiredByte(stream);
            // The top three bits (mask 224) become Kind and the low five bits (mask 31) become
            // Index. For example, 165 gives Kind 5 and Index 5.
            this.Kind((byte)((((int)bits & 224) >> 5)));
            this.Index((byte)((int)bits & 31));
            this.Offset(StreamExtensions2.ReadUInt16(stream));
            this.Length(StreamExtensions2.ReadUInt16(stream));
            this.Sequence(StreamExtensions2.ReadRequiredByte(stream));
            this.Checksum(StreamExtensions2.ReadRequiredByte(stream));
        }
    }
    /// <summary>
    /// Always emits ten bytes: six single bytes plus two UInt16 values, with the marker 8 written
    /// unconditionally.
    /// </summary>
    public void Serialize(Stream stream)
    {
        stream.WriteByte(this.Protocol());
        stream.WriteByte((byte)8);
        stream.WriteByte((byte)this.Function());
        // Inverse of the split in Deserialize. Kind values 0–7 and Index values 0–31 round-trip
        // unchanged.
        byte bits = (byte)((int)this.Kind() << 5 | (int)this.Index() & 31);
        stream.WriteByte(bits);
        StreamExtensions2.WriteUInt16(stream, this.Offset());
        StreamExtensions2.WriteUInt16(stream, this.Length());
        stream.WriteByte(this.Sequence());
        stream.WriteByte(this.Checksum());
    }
    /// <summary>
    /// Each field is assigned as soon as its read succeeds, so on a false return the fields read
    /// before the failure are already updated.
    /// </summary>
    public bool TryDeserialize(Stream stream)
    {
        byte protocolValue;
        if (StreamExtensions2.TryReadByte(stream, out protocolValue))
            this.Protocol(protocolValue);
        else
            return false;
        byte marker;
        if (!StreamExtensions2.TryReadByte(stream, out marker))
            return false;
        // A different marker is not a failure. The method still returns true after consuming two
        // bytes.
        if (marker == (byte)8)
        {
            byte functionValue;
            if (StreamExtensions2.TryReadByte(stream, out functionValue))
                this.Function((DataFormat)functionValue);
            else
                return false;
            byte bits;
            if (!StreamExtensions2.TryReadByte(stream, out bits))
                return false;
            this.Kind((byte)((((int)bits & 224) >> 5)));
            this.Index((byte)((int)bits & 31));
            ushort offsetValue;
            if (StreamExtensions2.TryReadUInt16(stream, out offsetValue))
                this.Offset(offsetValue);
            else
                return false;
            ushort lengthValue;
            if (StreamExtensions2.TryReadUInt16(stream, out lengthValue))
                this.Length(lengthValue);
            else
                return false;
            byte sequenceValue;
            if (StreamExtensions2.TryReadByte(stream, out sequenceValue))
                this.Sequence(sequenceValue);
            else
                return false;
            byte checksumValue;
            if (StreamExtensions2.TryReadByte(stream, out checksumValue))
                this.Checksum(checksumValue);
            else
                return false;
        }
        return true;
    }
}

/// <summary>
/// Tag node whose request sets come from its PlcType, and whose write payload also uses its current
/// value.
/// </summary>
internal sealed class PlcTagNode : Simatic.Advanced.PlcValueNode, IPlcItemsProvider, Simatic.Advanced.IPlcStatusProvider, System.ComponentModel.ISupportInitialize
{
    public PlcTagNode(Simatic.Advanced.PlcType type, Simatic.Advanced.IPlcValue value) :
        base(type, value)
    {
    }

    /// <summary>
    /// Both overloads delegate to PlcItemBinder, which applies either raw readers or already-built
    /// values back onto this node.
    /// </summary>
    public void OnProcessReadResponse(IEnumerable<PlcValueReader> readers)
    {
        PlcItemBinder.Apply(this, readers);
    }
    public void OnProcessReadResponse(IEnumerable<PlcValueBase> values)
    {
        PlcItemBinder.Apply(this, values);
    }
    public IEnumerable<PlcValueReader> CreateReadRequests()
    {
        return PlcValueReader.CreateReaders(this.Type);
    }
    /// <summary>
    /// Unlike CreateReadRequests, this uses Value as well as Type, so the node's value must be set
    /// before writing.
    /// </summary>
    public IEnumerable<PlcValueBase> CreateWriteRequests()
    {
        return PlcValueBase.Of(this.Type, this.Value);
    }

}

/// <summary>
/// List block whose header is two bytes, a result code then a data type, ahead of the base list
/// content.
/// </summary>
internal sealed class ResultPacket<T0> : ListBlockBase<T0> where T0 : LicenseHeader, new()
{
    private ResultCode resultCode;
    private DataType dataType;

    /// <summary>
    /// Starts as Unknown, so HasItems is false until a header with a success code has been read or
    /// set.
    /// </summary>
    public ResultPacket()
    {
        this.ResultCode(global::ResultCode.Unknown);
        this.DataType((DataType)17);
    }

    public ResultCode ResultCode()
    {
        return this.resultCode;
    }
    public void ResultCode(ResultCode value)
    {
        this.resultCode = value;
    }
    public DataType DataType()
    {
        return this.dataType;
    }
    public void DataType(DataType value)
    {
        this.dataType = value;
    }

    /// <summary>
    /// Items are exposed only for a Success result, even when the base list holds items.
    /// </summary>
    public override bool HasItems()
    {
        return base.HasItems() && this.ResultCode() == global::ResultCode.Success;
    }
    protected override void ReadHeader(Stream stream)
    {
        this.ResultCode((ResultCode)StreamExtensions2.ReadRequiredByte(stream));
        this.DataType((DataType)StreamExtensions2.ReadRequiredByte(stream));
    }
    protected override void WriteHeader(Stream stream)
    {
        stream.WriteByte((byte)this.ResultCode());
        stream.WriteByte((byte)this.DataType());
    }
    /// <summary>
    /// The base header is read first and the two result bytes follow it. Any failed step returns
    /// false with earlier fields already set.
    /// </summary>
    protected override bool TryReadHeader(Stream stream)
    {
        if (!base.TryReadHeader(stream))
            return false;
        byte resultValue;
        if (StreamExtensions2.TryReadByte(stream, out resultValue))
            this.ResultCode((ResultCode)resultValue);
        else
            return false;
        byte typeValue;
        if (StreamExtensions2.TryReadByte(stream, out typeValue))
            this.DataType((DataType)typeValue);
        else
            return false;
        return true;
    }
}


/// <summary>
/// Packet pairing a body list of headers with a footer list of data packets.
/// </summary>
internal sealed class ItemCollectionPacket : KeyedPairHolder<ItemListRecord, ItemCollectionRecord, ItemListRecord, RecordList>
{
    /// <summary>
    /// Headers go into the body and packets into the footer, each appended in enumeration order.
    /// </summary>
    public ItemCollectionPacket(IEnumerable<Header> headers, IEnumerable<DataPacket> packets)
    {
        this.GetBody().Items().AddRange(headers);
        this.GetFooter().Items().AddRange(packets);
    }
}
