/*
 * Reads and writes the byte layout of item-list responses and sub-record lists. A response is four
 * single bytes (header, item count, result code, service type), then a 16-bit checksum, then item
 * records, which are present only when the result is Success. RecordList carries no count of its
 * own in the stream; its count must be set with SetRecordCount before reading. All readers stop
 * early at end of stream, so a list may hold fewer entries than its declared count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class ItemContainer<TItem> : DeviceConfigurator<ConfiguredComponent, TItem, ConfigItemList<RecordSerializer.EmptyStreamHandler>> where TItem : IStreamSerializable, new()
{
    /// <summary>
    /// Sets the configurator header mode to ConfigFlag.None when the container is built.
    /// </summary>
    public ItemContainer()
    {
        GetHeader().Mode(ConfigFlag.None);
    }
}

internal sealed class ItemListResponse : IStreamSerializable
{
    #region 【Field】
    /// <summary>
    /// Nullable so that a count read from the stream can be kept apart from the list size; while
    /// unset, GetItemCount falls back to Items.Count.
    /// </summary>
    private System.Nullable<int> Count;

    private byte HeaderByte;

    private readonly List<ItemRecord> Items;

    private ResultCode Result;

    private DataType ServiceType;

    private ushort Checksum;
    #endregion

    #region 【Constructor】
    public ItemListResponse()
    {
        #region 【Field】
        Items = new List<ItemRecord>();
        #endregion
    }
    #endregion

    #region 【Public】
    #region HeaderByte
    public byte GetHeaderByte()
    {
        return HeaderByte;
    }

    public void SetHeaderByte(byte a)
    {
        HeaderByte = a;
    }
    #endregion
    #region Count
    public byte GetItemCount()
    {
        // The fallback list size is cast to byte, so one byte on the wire can only carry up to 255
        // items.
        return (byte)(Count ?? GetItems().Count);
    }

    public void SetItemCount(byte a)
    {
        Count = a;
    }
    #endregion
    #region Items
    public List<ItemRecord> GetItems()
    {
        return Items;
    }
    #endregion
    #region Result
    public ResultCode GetResultCode()
    {
        return Result;
    }

    public void SetResultCode(ResultCode a)
    {
        Result = a;
    }
    #endregion
    #region ServiceType
    public DataType GetServiceType()
    {
        return ServiceType;
    }

    public void SetServiceType(DataType a)
    {
        ServiceType = a;
    }
    #endregion
    #region Checksum
    public ushort GetChecksum()
    {
        return Checksum;
    }

    public void SetChecksum(ushort a)
    {
        Checksum = a;
    }
    #endregion

    #region IStreamSerializable
    /// <summary>
    /// Stream.Position and Stream.Length must be available, so a non-seekable stream throws
    /// NotSupportedException here.
    /// </summary>
    public void ReadFrom(Stream Stream)
    {
        SetHeaderByte(StreamExtensions2.ReadRequiredByte(Stream));
        SetItemCount(StreamExtensions2.ReadRequiredByte(Stream));
        SetResultCode((ResultCode)StreamExtensions2.ReadRequiredByte(Stream));
        SetServiceType((DataType)StreamExtensions2.ReadRequiredByte(Stream));
        SetChecksum(StreamExtensions2.ReadUInt16(Stream));
        var Items = GetItems();
        // By this point Count has just been set, so this returns the declared count, not the list
        // size.
        var Count = GetItemCount();
        Items.Clear();
        // On any result other than Success, the items are cleared and nothing after the checksum
        // is read.
        if (GetResultCode() == ResultCode.Success)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Stream.Position == Stream.Length)
                {
                    break;
                }
                var Item = new ItemRecord();
                Item.Read(Stream);
                Items.Add(Item);
            }
        }
    }

    public void WriteTo(Stream Stream)
    {
        Stream.WriteByte(GetHeaderByte());
        // After a read this writes the declared count, even if fewer items were actually parsed.
        Stream.WriteByte(GetItemCount());
        Stream.WriteByte((byte)GetResultCode());
        Stream.WriteByte((byte)GetServiceType());
        StreamExtensions2.WriteUInt16(Stream, GetChecksum());
        // Every item in the list is written, whatever the result code.
        var Items = GetItems();
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Write(Stream);
        }
    }

    /// <summary>
    /// Returns false only if the fixed six-byte header is cut short. Header fields read before the
    /// failure stay set, and Items is left as it was.
    /// </summary>
    public bool TryReadFrom(Stream Stream)
    {
        if (StreamExtensions2.TryReadByte(Stream, out byte HeaderByte))
        {
            SetHeaderByte(HeaderByte);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadByte(Stream, out byte Count))
        {
            SetItemCount(Count);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadByte(Stream, out byte Result))
        {
            SetResultCode((ResultCode)Result);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadByte(Stream, out byte ServiceType))
        {
            SetServiceType((DataType)ServiceType);
        }
        else
        {
            return false;
        }
        if (StreamExtensions2.TryReadUInt16(Stream, out ushort Checksum))
        {
            SetChecksum(Checksum);
        }
        else
        {
            return false;
        }
        var Items = GetItems();
        Items.Clear();
        if (GetResultCode() == ResultCode.Success)
        {
            // Uses the count byte just read from the stream, the same value GetItemCount would
            // return now.
            for (int i = 0; i < Count; i++)
            {
                if (Stream.Position == Stream.Length)
                {
                    break;
                }
                var Item = new ItemRecord();
                // A failed item stops the loop but does not fail the call, so true can come back
                // with a partial list.
                if (!Item.TryRead(Stream))
                {
                    break;
                }
                Items.Add(Item);
            }
        }
        return true;
    }
    #endregion
    #endregion
}

internal sealed class RecordList : DataSection, IStreamSerializable
{
    #region 【Field】
    /// <summary>
    /// Filled only by SetRecordCount; defaults to 0, in which case both readers return an empty
    /// list.
    /// </summary>
    private byte Count;

    private readonly List<SubItemRecord> Records;
    #endregion

    #region 【Constructor】
    public RecordList()
    {
        #region 【Field】
        Records = new List<SubItemRecord>();
        #endregion
    }
    #endregion

    #region 【Public】
    #region Records
    public List<SubItemRecord> GetRecords()
    {
        return Records;
    }

    /// <summary>
    /// Returns the current list size, not the Count field; after a short read the two can differ.
    /// </summary>
    internal byte GetRecordCount()
    {
        return (byte)GetRecords().Count;
    }

    internal void SetRecordCount(byte a)
    {
        Count = a;
    }
    #endregion

    #region IStreamSerializable
    /// <summary>
    /// Reads up to Count records, stopping when the stream ends.
    /// </summary>
    public void ReadFrom(Stream Stream)
    {
        var Records = GetRecords();
        var Count = this.Count;
        Records.Clear();
        for (int i = 0; i < Count; i++)
        {
            if (Stream.Position == Stream.Length)
            {
                break;
            }
            var Record = new SubItemRecord();
            Record.Read(Stream);
            Records.Add(Record);
        }
    }

    public void WriteTo(Stream Stream)
    {
        var Records = GetRecords();
        for (int i = 0; i < Records.Count; i++)
        {
            Records[i].Write(Stream);
        }
    }

    /// <summary>
    /// Always returns true; a record that fails to parse just ends the list early.
    /// </summary>
    public bool TryReadFrom(Stream Stream)
    {
        var Records = GetRecords();
        var Count = this.Count;
        Records.Clear();
        for (int i = 0; i < Count; i++)
        {
            if (Stream.Position == Stream.Length)
            {
                break;
            }
            var Record = new SubItemRecord();
            if (!Record.TryRead(Stream))
            {
                break;
            }
            Records.Add(Record);
        }
        return true;
    }
    #endregion
    #endregion
}
