using System;
using System.IO;

internal sealed class FileHeader : IStreamSerializable {
  private ushort attributes;
  private byte majorVersion;
  private byte minorVersion;
  private byte[] code;
  private byte[] checksum;
  private byte[] signature;
  private System.DateTime timestamp;
  private bool isSigned;
  private int sequence;
  public FileHeader() : base() {
  }
  public ushort Attributes() {
    return attributes;
  }
  public void SetAttributes(ushort value) {
    attributes = value;
  }
  public byte MajorVersion() {
    return majorVersion;
  }
  public void SetMajorVersion(byte value) {
    majorVersion = value;
  }
  public byte MinorVersion() {
    return minorVersion;
  }
  public void SetMinorVersion(byte value) {
    minorVersion = value;
  }
  public byte[] Code() {
    return code;
  }
  public void SetCode(byte[] value) {
    code = value;
  }
  public byte[] Checksum() {
    return checksum;
  }
  public void SetChecksum(byte[] value) {
    checksum = value;
  }
  public byte[] Signature() {
    return signature;
  }
  public void SetSignature(byte[] value) {
    signature = value;
  }
  public System.DateTime Timestamp() {
    return timestamp;
  }
  public void SetTimestamp(System.DateTime value) {
    timestamp = value;
  }
  public bool IsSigned() {
    return isSigned;
  }
  public void SetIsSigned(bool value) {
    isSigned = value;
  }
  public int Sequence() {
    return sequence;
  }
  public void SetSequence(int value) {
    sequence = value;
  }
  public byte Kind() {
    return (byte)(this.Attributes() & 0xf000);
  }
  public bool HasExtendedFlag() {
    return (this.Attributes() & 0x100) == 0x0100;
  }
  public bool HasLockedFlag() {
    return (this.Attributes() & 0x200) == 0x0200;
  }
  public bool HasProtectedFlag() {
    return (this.Attributes() & 0x400) == 0x0400;
  }
  public bool HasHiddenFlag() {
    return (this.Attributes() & 0x800) == 0x0800;
  }
  public byte LowByte() {
    return (byte)(this.Attributes());
  }
  public void ReadFrom(Stream stream) {
    this.SetAttributes(StreamExtensions2.ReadUInt16(stream));
    this.SetMajorVersion(StreamExtensions2.ReadRequiredByte(stream));
    this.SetMinorVersion(StreamExtensions2.ReadRequiredByte(stream));
    this.SetCode(StreamExtensions2.ReadBytes(stream, 2));
    this.SetChecksum(StreamExtensions2.ReadBytes(stream, 2));
    this.SetSignature(StreamExtensions2.ReadBytes(stream, 4));
    this.SetTimestamp(StreamExtensions2.ReadObject<System.DateTime>(stream, DateTimeSerializer<System.DateTime>.GetInstance()));
    if ((this.Attributes() & 0xff00) >> 8 == 0x00a1) this.SetIsSigned(true); else this.SetIsSigned(false);
    this.SetSequence(this.LowByte() * 10000);
    this.SetSequence(this.Sequence() + this.Checksum()[0] * 100);
    this.SetSequence(this.Sequence() + this.Signature()[3]);
  }
  public void WriteTo(Stream stream) {
    StreamExtensions2.WriteObject<UInt16>(stream, this.Attributes(), null);
    StreamExtensions2.WriteObject<byte>(stream, this.MajorVersion(), null);
    StreamExtensions2.WriteObject<byte>(stream, this.MinorVersion(), null);
    stream.Write(this.Code());
    stream.Write(this.Checksum());
    stream.Write(this.Signature());
    StreamExtensions2.WriteObject(stream, this.Timestamp(), DateTimeSerializer<System.DateTime>.GetInstance());
  }
  public bool TryReadFrom(Stream stream) {
    System.UInt16 attributesValue;
    if (StreamExtensions2.TryReadUInt16(stream, out attributesValue)) this.SetAttributes(attributesValue); else return false;
    byte major;
    if (StreamExtensions2.TryReadByte(stream, out major)) this.SetMajorVersion(major); else return false;
    byte minor;
    if (StreamExtensions2.TryReadByte(stream, out minor)) this.SetMinorVersion(minor); else return false;
    var hasCode = StreamExtensions2.TryReadBytesWithinLength(stream, 2, out byte[] codeBytes);
    if (hasCode) this.SetCode(codeBytes); else return false;
    var hasChecksum = StreamExtensions2.TryReadBytesWithinLength(stream, 2, out byte[] checksumBytes);
    if (hasChecksum) this.SetChecksum(checksumBytes); else return false;
    var hasSignature = StreamExtensions2.TryReadBytesWithinLength(stream, 4, out byte[] signatureBytes);
    if (hasSignature) this.SetSignature(signatureBytes); else return false;
    var hasTimestamp = StreamExtensions2.TryReadObject<System.DateTime>(stream, DateTimeSerializer<System.DateTime>.GetInstance(), out System.DateTime timestampValue);
    if (hasTimestamp) this.SetTimestamp(timestampValue); else return false;
    if ((this.Attributes() & 0xff00) >> 8 == 0x00a1) this.SetIsSigned(true); else this.SetIsSigned(false);
    this.SetSequence(this.LowByte() * 10000);
    this.SetSequence(this.Sequence() + this.Checksum()[1] * 100);
    this.SetSequence(this.Sequence() + this.Signature()[3]);
    return true;
  }
}
