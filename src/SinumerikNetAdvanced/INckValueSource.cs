namespace Sinumerik.Advanced
{
    /// <summary>Represents a source of an NC value: the NC type to access and the value read or to be written.</summary>
    public interface INckValueSource
    {
        /// <summary>Gets the NC type to access.</summary>
        NckType Type { get; }

        /// <summary>Gets or sets the value.</summary>
        object Value { get; set; }
    }
}
