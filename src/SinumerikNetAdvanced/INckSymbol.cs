namespace Sinumerik.Advanced
{
    /// <summary>Represents a named NC symbol.</summary>
    public interface INckSymbol
    {
        /// <summary>Gets the name of the symbol.</summary>
        NckName Name { get; }
    }
}
