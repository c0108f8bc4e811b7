using System;
using System.IO;

internal sealed class RecordSerializer
{
	public sealed class EmptyStreamHandler : DataSection, IStreamSerializable
	{
		public EmptyStreamHandler()
		{
		}

		public void Load(Stream stream)
		{
		}

		public void Save(Stream stream)
		{
		}

		public bool TryLoad(Stream stream)
		{
			return true;
		}
	}

	public sealed class NoOpStreamHandler : BaseRecord, IStreamSerializable
	{
		public NoOpStreamHandler()
		{
		}

		public void Load(Stream stream)
		{
		}

		public void Save(Stream stream)
		{
		}

		public bool TryLoad(Stream stream)
		{
			return true;
		}
	}

	public static ITelegram Deserialize(byte[] data)
	{
		ITelegram telegram = null;
		MemoryStream memoryStream = new MemoryStream(data);
		try
		{
			new DeviceSettings().ReadFrom(memoryStream);
		}
		finally
		{
			memoryStream.Dispose();
		}
		return telegram;
	}
}
