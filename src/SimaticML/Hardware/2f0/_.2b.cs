internal sealed class BytePacket : ProtocolHandlerBase<BytePairMessage, RecordSerializer.EmptyStreamHandler>
{
	public BytePacket(ushort opInt, byte memAreaInt)
		: base(opInt)
	{
		this.d().a((ConfigFlag)0);
		this.d().a((BodySection)2);
		this.d().a((AddressKind)4);
		this.g().a().SecondValue(memAreaInt);
	}
}
