/*
 * Serializes two optional flags as one byte appended after the base short-value record, with bit
 * 0x01 holding the first flag and bit 0x02 the second. Load and TryLoad both run the base reader
 * first and read the flag byte only if one is available. Save writes the base record and then the
 * byte.
 */
using System.Net.Sockets;


internal sealed class BooleanFlagsRecord : ShortValueSerializer
{
    private bool? firstFlag;
    private bool? secondFlag;
    public BooleanFlagsRecord() : base((RecordKind)(short)40) { }
    public bool? GetValue() => this.firstFlag;
    public void SetFirstFlag(bool? value) { this.firstFlag = value; }
    public bool? GetSecondFlag() => this.secondFlag;
    public void SetSecondFlag(bool? value) { this.secondFlag = value; }
    public override void Load(System.IO.Stream stream)
    {
        base.Load(stream);
        if (StreamExtensions2.TryReadByte(stream, out var _byte))
        {
            this.SetFirstFlag((_byte & 0x01) == 0x01);
            this.SetSecondFlag((_byte & 0x02) == 0x02);
        }
    }
    public override void Save(System.IO.Stream stream)
    {
        base.Save(stream);
        // Null flags are written as cleared bits, so after a round trip they read back as false
        // rather than null.
        stream.WriteByte((byte)((this.firstFlag == true ? 0x01 : 0x00) | (this.secondFlag == true ? 0x02 : 0x00)));
    }
    public override bool TryLoad(System.IO.Stream stream)
    {
        if (base.TryLoad(stream) == false)
            return false;
        // A missing flag byte is not an error: the flags keep their previous values and the method
        // still returns true.
        if (StreamExtensions2.TryReadByte(stream, out var _byte))
        {
            this.SetFirstFlag((_byte & 0x01) == 0x01);
            this.SetSecondFlag((_byte & 0x02) == 0x02);
        }

        return true;
    }
}
