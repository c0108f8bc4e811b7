using System.IO;
using System.Text;

internal sealed class BlockEntry : IStreamSerializable {
  private byte level;
  private byte revision;
  private string name;
  private EntryKind kind;
  private byte reserved;
  public BlockEntry() : base() {
  }
  public byte Level() {
    return level;
  }
  public void SetLevel(byte value) {
    level = value;
  }
  public byte Revision() {
    return revision;
  }
  public void SetRevision(byte value) {
    revision = value;
  }
  public string Name() {
    return name;
  }
  public void SetName(string value) {
    name = value;
  }
  public EntryKind Kind() {
    return kind;
  }
  public void SetKind(EntryKind value) {
    kind = value;
  }
  public byte Reserved() {
    return reserved;
  }
  public void SetReserved(byte value) {
    reserved = value;
  }
  public void ReadFrom(Stream stream) {
    this.SetLevel(StreamExtensions2.ReadRequiredByte(stream));
    this.SetRevision(StreamExtensions2.ReadRequiredByte(stream));
    this.SetName(Encoding.UTF8.GetString(StreamExtensions2.ReadExactBytes(stream, 8, null)));
    this.SetKind((EntryKind)StreamExtensions2.ReadRequiredByte(stream));
    this.SetReserved(StreamExtensions2.ReadRequiredByte(stream));
  }
  public void WriteTo(Stream stream) {
    stream.WriteByte(this.Level());
    stream.WriteByte(this.Revision());
    var text = (this.Name() ?? string.Empty).PadRight(8).Substring(0, 8);
    while (Encoding.UTF8.GetByteCount(text) > 8) text = text.Substring(0, text.Length - 1);
    while (Encoding.UTF8.GetByteCount(text) < 8) text += " ";
    stream.Write(Encoding.UTF8.GetBytes(text));
    stream.WriteByte((byte)this.Kind());
    stream.WriteByte(this.Reserved());
  }
  public bool TryReadFrom(Stream stream) {
    var hasLevel = StreamExtensions2.TryReadByte(stream, out byte levelValue);
    if (hasLevel) this.SetLevel(levelValue); else return false;
    var hasRevision = StreamExtensions2.TryReadByte(stream, out byte revisionValue);
    if (hasRevision) this.SetRevision(revisionValue); else return false;
    var hasName = StreamExtensions2.TryReadBytesWithinLength(stream, 8, out byte[] nameBytes);
    if (hasName) this.SetName(Encoding.UTF8.GetString(nameBytes)); else return false;
    var hasKind = StreamExtensions2.TryReadByte(stream, out byte kindValue);
    if (hasKind) this.SetKind((EntryKind)kindValue); else return false;
    var hasReserved = StreamExtensions2.TryReadByte(stream, out byte reservedValue);
    if (hasReserved) this.SetReserved(reservedValue); else return false;
    return true;
  }
}
