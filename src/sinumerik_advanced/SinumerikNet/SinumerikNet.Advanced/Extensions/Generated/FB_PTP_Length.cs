internal sealed class SessionConfig : ProtocolHandlerBase<BlockEntry, RecordHeader>
{
    public SessionConfig(byte level, EntryKind kind)
    {
        ConfiguredComponent body = this.GetBody();
        body.SetSection(BodySection.Request);
        body.SetAddressKind(AddressKind.Session);
        BlockEntry entry = this.GetFooter().GetEntry();
        entry.SetLevel(level);
        entry.SetKind(kind);
    }

    public string GetHeader()
    {
        return this.GetFooter().GetEntry().Name();
    }

    public void SetName(string name)
    {
        this.GetFooter().GetEntry().SetName(name);
    }
}
