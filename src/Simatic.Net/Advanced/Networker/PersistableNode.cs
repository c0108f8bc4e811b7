/*
 * Sends and receives a sectioned message as one block of bytes. SendSerialized serializes the
 * content into memory and hands the finished array to the transmitter. ReadResponse stores the
 * reply context and parses content from it only when the context is backed by memory.
 */
using System.IO;

internal class PersistableNode<TSettings, TRecord, TChannel> : SectionedSerializer<TSettings, TRecord, TChannel>, IResponse, ITelegram, IStreamSerializable where TSettings : DeviceSettings, new() where TRecord : BaseRecord, new() where TChannel : DataSection, new()
{
    public PersistableNode()
    {
    }

    public PersistableNode(MessageKind kind) : base(kind)
    {
    }

    public ConfigContext GetBody2()
    {
        return this.context;
    }

    public void SetBody(ConfigContext context)
    {
        this.context = context;
    }

    public void SendSerialized(MessageTransmitter transmitter)
    {
        byte[] bytes = null;
        using (var memoryStream = new MemoryStream()) {
            // The whole message is buffered first, so the transmitter receives a single complete
            // array.
            WriteContent(memoryStream);
            bytes = memoryStream.ToArray();
        }
        transmitter.Enqueue(bytes, null);
    }

    public void ReadResponse(ConfigContext context)
    {
        SetBody(context);
        if (context is MemorySegmentSink sink) {
            // Rewinds so that parsing starts at the first byte whatever the stream's current
            // position; contexts of any other type are stored but not parsed.
            sink.BackingStream.Seek(0L, SeekOrigin.Begin);
            ReadContent(sink.BackingStream);
        }
    }

    private ConfigContext context;
}
