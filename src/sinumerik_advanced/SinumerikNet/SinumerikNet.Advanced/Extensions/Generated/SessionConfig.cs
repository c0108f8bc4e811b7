/// <summary>
/// Protocol handler whose constructor marks its header as a session request and stores the given
/// level and kind on the request entry; GetHeader and SetName read and write that entry's name.
/// </summary>
internal sealed class SessionConfig : ProtocolHandlerBase<BlockEntry, RecordHeader>
{
    public SessionConfig(byte level, EntryKind kind)
    {
        ConfiguredComponent body = base.GetHeader();
        body.Level(BodySection.Request);
        body.Code(AddressKind.Session);
        BlockEntry entry = this.GetRequest();
        entry.SetLevel(level);
        entry.SetKind(kind);
    }

    public string GetHeader()
    {
        return this.GetRequest().Name();
    }

    public void SetName(string name)
    {
        this.GetRequest().SetName(name);
    }
}
