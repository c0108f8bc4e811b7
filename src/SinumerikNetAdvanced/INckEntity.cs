namespace Sinumerik.Advanced
{
    /// <summary>Represents an NC entity: an NC type or a value of an NC type.</summary>
    public interface INckEntity
    {
        /// <summary>Gets or sets an arbitrary description of the entity.</summary>
        string Description { get; set; }

        /// <summary>Gets the NC type of the entity.</summary>
        NckType Type { get; }
    }
}
