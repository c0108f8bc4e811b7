internal sealed class WordPacket : KeyedPairHolder<WordTripleMessage, RecordSerializer.EmptyStreamHandler, WordTripleMessage, RecordSerializer.EmptyStreamHandler>
{
	public WordPacket(ushort cpuCycTime, ushort ethMemAddr, ushort ethMemBlk)
	{
		WordTripleMessage message = this.GetBody();
		message.FirstValue(cpuCycTime);
		message.SecondValue(ethMemAddr);
		message.ThirdValue(ethMemBlk);
	}
}
