/*
 * Holds three strings that are serialized one after another with StreamExtensions2. The
 * IStreamSerializable members forward to ReadContent, WriteContent and ValidateContent.
 * WriteContent always writes all three strings, but the two readers differ in how they treat a
 * missing third string.
 */
using System.IO;

internal sealed class TextRecord : IStreamSerializable
{
    void IStreamSerializable.ReadFrom(System.IO.Stream stream) => ReadContent(stream);

    void IStreamSerializable.WriteTo(System.IO.Stream stream) => WriteContent(stream);

    bool IStreamSerializable.TryReadFrom(System.IO.Stream stream) => ValidateContent(stream);

    public TextRecord()
    {
    }

    public string GetPrimaryText()
    {
        return this.primaryText;
    }

    public void SetPrimaryText(string value)
    {
        this.primaryText = value;
    }

    public string GetSecondaryText()
    {
        return this.secondaryText;
    }

    public void SetSecondaryText(string value)
    {
        this.secondaryText = value;
    }

    public string GetTertiaryText()
    {
        return this.tertiaryText;
    }

    public void SetTertiaryText(string value)
    {
        this.tertiaryText = value;
    }

    public void ReadContent(Stream stream)
    {
        this.SetPrimaryText(StreamExtensions2.ReadString(stream, null));
        this.SetSecondaryText(StreamExtensions2.ReadString(stream, null));
        string tertiary;
        // The third string is optional here. If it cannot be read, tertiaryText keeps its previous
        // value and no error is raised, so a stream holding only two strings is accepted.
        if (StreamExtensions2.TryReadString(stream, out tertiary)) {
            this.SetTertiaryText(tertiary);
        }
    }

    public void WriteContent(Stream stream)
    {
        StreamExtensions2.WriteString(stream, this.GetPrimaryText(), null, true);
        StreamExtensions2.WriteString(stream, this.GetSecondaryText(), null, true);
        StreamExtensions2.WriteString(stream, this.GetTertiaryText(), null, true);
    }

    /// <summary>
    /// Despite its name, this reads and stores the fields, and returns false at the first string
    /// that cannot be read. Fields read before a failure stay updated. Unlike ReadContent, it
    /// requires the third string.
    /// </summary>
    public bool ValidateContent(Stream stream)
    {
        string primary;
        if (StreamExtensions2.TryReadString(stream, out primary)) {
            this.SetPrimaryText(primary);
        } else {
            return false;
        }
        string secondary;
        if (StreamExtensions2.TryReadString(stream, out secondary)) {
            this.SetSecondaryText(secondary);
        } else {
            return false;
        }
        string tertiary;
        if (StreamExtensions2.TryReadString(stream, out tertiary)) {
            this.SetTertiaryText(tertiary);
        } else {
            return false;
        }
        return true;
    }

    private string primaryText;

    private string secondaryText;

    private string tertiaryText;
}
