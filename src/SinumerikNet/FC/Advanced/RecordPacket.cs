/*
 * Holds a packet record with four fields (a mode byte, a ushort level, an int count and a string
 * label) and moves them to and from a stream after the base serializer's own data. Load and Save
 * handle the fields in the same order, so a saved packet reads back with the same values. TryLoad
 * reads in that same order but stops at the first field it cannot read.
 */
using System.IO;

internal sealed class RecordPacket : ShortValueSerializer
{
    private byte _mode;
    private ushort _level;
    private int _count;
    private string _label;

    public RecordPacket()
        : base(RecordKind.Packet)
    {
    }

    /// <summary>
    /// Returns the mode byte; Save writes the mode through this getter.
    /// </summary>
    public byte GetValue()
    {
        return _mode;
    }

    public void SetMode(byte value)
    {
        _mode = value;
    }

    public ushort GetLevel()
    {
        return _level;
    }

    public void SetLevel(ushort value)
    {
        _level = value;
    }

    public int GetCount()
    {
        return _count;
    }

    public void SetCount(int value)
    {
        _count = value;
    }

    public string GetLabel()
    {
        return _label;
    }

    public void SetLabel(string value)
    {
        _label = value;
    }

    public override void Load(Stream stream)
    {
        base.Load(stream);

        // Fields are read in the exact order Save writes them, and reordering either side breaks
        // the round trip.
        SetMode(StreamExtensions2.ReadRequiredByte(stream));
        SetLevel(StreamExtensions2.ReadUInt16(stream));
        SetCount(StreamExtensions2.ReadInt32(stream));
        SetLabel(StreamExtensions2.ReadString(stream, null));
    }

    public override void Save(Stream stream)
    {
        base.Save(stream);

        StreamExtensions2.WriteObject<byte>(stream, GetValue(), null);
        StreamExtensions2.WriteObject<ushort>(stream, GetLevel(), null);
        StreamExtensions2.WriteObject<int>(stream, GetCount(), null);
        StreamExtensions2.WriteString(stream, GetLabel(), null, true);
    }

    /// <summary>
    /// Returns false when the base part or any field fails to read, and fields read before the
    /// failure stay set on the object.
    /// </summary>
    public override bool TryLoad(Stream stream)
    {
        if (!base.TryLoad(stream))
        {
            return false;
        }

        byte mode;
        if (StreamExtensions2.TryReadByte(stream, out mode))
        {
            SetMode(mode);
        }
        else
        {
            return false;
        }

        ushort level;
        if (StreamExtensions2.TryReadUInt16(stream, out level))
        {
            SetLevel(level);
        }
        else
        {
            return false;
        }

        int count;
        if (StreamExtensions2.TryReadInt32(stream, out count))
        {
            SetCount(count);
        }
        else
        {
            return false;
        }

        string label;
        if (StreamExtensions2.TryReadString(stream, out label))
        {
            SetLabel(label);
        }
        else
        {
            return false;
        }

        return true;
    }
}
