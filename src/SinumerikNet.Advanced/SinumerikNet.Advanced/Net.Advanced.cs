/// <summary>
/// Defines three unrelated data holders, two for binary stream I/O and one for application
/// metadata. SegmentPacket only writes: it emits a 16-bit flags value followed by the raw bytes of
/// an array segment, and both of its read methods throw NotSupportedException. ByteValuePacket is a
/// RecordKind.ByteValue record that adds one byte after whatever its base serializer reads or
/// writes. ApplicationInfo is a plain bag of descriptive values with paired getters and setters,
/// and FromEntryAssembly fills the product name and version from the entry assembly's attributes.
/// </summary>
internal sealed class SegmentPacket : IStreamSerializable {
    void IStreamSerializable.ReadFrom(System.IO.Stream stream) => Read(stream);

    void IStreamSerializable.WriteTo(System.IO.Stream stream) => Write(stream);

    bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => TryRead(stream);

    private ushort flags;

    private System.ArraySegment<byte> segment;

    public SegmentPacket() {
    }

    public ushort GetFlags() {
        return flags;
    }

    public void SetFlags(ushort value) {
        flags = value;
    }

    public System.ArraySegment<byte> GetSegment() {
        return segment;
    }

    public void SetSegment(System.ArraySegment<byte> value) {
        segment = value;
    }

    public void Read(System.IO.Stream stream) {
        throw new System.NotSupportedException();
    }

    public void Write(System.IO.Stream stream) {
        StreamExtensions2.WriteUInt16(stream, GetFlags());
        // Writes exactly Count bytes of the backing array starting at Offset, with no length
        // prefix, so a reader must learn the segment size some other way.
        stream.Write(GetSegment().Array, GetSegment().Offset, GetSegment().Count);
    }

    public bool TryRead(System.IO.Stream stream) {
        throw new System.NotSupportedException();
    }
}

internal sealed class ByteValuePacket : ShortValueSerializer {
    private byte value;

    public ByteValuePacket() : base(RecordKind.ByteValue) {
    }

    public byte GetValue() {
        return value;
    }

    /// <summary>
    /// SetLevel stores the same byte that GetValue returns and Save writes.
    /// </summary>
    public void SetLevel(byte level) {
        value = level;
    }

    public override void Load(System.IO.Stream stream) {
        // The byte comes after the base record data, so base.Load must run first to leave the
        // stream positioned at it.
        base.Load(stream);
        SetLevel(StreamExtensions2.ReadRequiredByte(stream));
    }

    public override void Save(System.IO.Stream stream) {
        // The order matches Load: the base data is written first and the single byte last.
        base.Save(stream);
        StreamExtensions2.WriteObject<byte>(stream, GetValue(), null);
    }

    /// <summary>
    /// Returns false if either the base data or the trailing byte cannot be read, and the stored
    /// value then keeps whatever it held before.
    /// </summary>
    public override bool TryLoad(System.IO.Stream stream) {
        if (!base.TryLoad(stream)) {
            return false;
        }
        byte read;
        if (StreamExtensions2.TryReadByte(stream, out read)) {
            SetLevel(read);
        } else {
            return false;
        }
        return true;
    }
}

internal sealed class ApplicationInfo {
    private object tag;

    private IntegerMatcher owner;

    private string productName;

    private string title;

    private ErrorCategory config;

    private System.Uri homePage;

    private System.Uri helpUrl;

    private System.Version appVersion;

    public ApplicationInfo() {
    }

    public object GetTag() {
        return tag;
    }

    public void SetTag(object value) {
        tag = value;
    }

    public IntegerMatcher GetOwner() {
        return owner;
    }

    public void SetOwner(IntegerMatcher value) {
        owner = value;
    }

    public string GetProductName() {
        return productName;
    }

    public void SetProductName(string value) {
        productName = value;
    }

    public string GetTitle() {
        return title;
    }

    public void SetTitle(string value) {
        title = value;
    }

    public ErrorCategory GetConfig() {
        return config;
    }

    public void SetConfig(ErrorCategory value) {
        config = value;
    }

    public System.Uri GetHomePage() {
        return homePage;
    }

    public void SetHomePage(System.Uri value) {
        homePage = value;
    }

    public System.Uri GetHelpUrl() {
        return helpUrl;
    }

    public void SetHelpUrl(System.Uri value) {
        helpUrl = value;
    }

    public System.Version GetAppVersion() {
        return appVersion;
    }

    public void SetAppVersion(System.Version value) {
        appVersion = value;
    }

    public static ApplicationInfo FromEntryAssembly() {
        ApplicationInfo info = new ApplicationInfo();
        System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
        System.Reflection.AssemblyProductAttribute product = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<System.Reflection.AssemblyProductAttribute>(entryAssembly);
        // With no AssemblyProductAttribute, the name falls back to the current value, which is
        // null on a freshly built instance.
        info.SetProductName(product?.Product ?? info.GetProductName());
        System.Reflection.AssemblyFileVersionAttribute fileVersion = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>(entryAssembly);
        // The version is set only when the file-version attribute exists and is non-empty, so
        // appVersion otherwise stays null. A string the Version constructor cannot parse makes it
        // throw.
        if (fileVersion != null && !string.IsNullOrEmpty(fileVersion.Version)) {
            info.SetAppVersion(new System.Version(fileVersion.Version));
        }
        return info;
    }
}
