internal sealed class BytePacket : ProtocolHandlerBase<BytePairMessage, RecordSerializer.EmptyStreamHandler>
{
	public BytePacket(ushort opInt, byte memAreaInt)
		: base(opInt)
	{
		this.GetHeader().Mode((ConfigFlag)0);
		this.GetHeader().Level((BodySection)2);
		this.GetHeader().Code((AddressKind)4);
		this.GetRequest().SecondValue(memAreaInt);
	}
}
