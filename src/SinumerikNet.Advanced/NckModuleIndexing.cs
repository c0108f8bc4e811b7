namespace Sinumerik.Advanced
{
    /// <summary>Specifies how the lines of an NC module are indexed.</summary>
    public enum NckModuleIndexing
    {
        /// <summary>The first line has the index 0.</summary>
        ZeroBased = 0,
        /// <summary>The first line has the index 1.</summary>
        OneBased = 1,
        /// <summary>The lines are indexed in two dimensions.</summary>
        TwoDimensional = 2,
    }
}
