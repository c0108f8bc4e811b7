namespace Sinumerik.Advanced
{
    /// <summary>Provides the status of the last operation on an NC object.</summary>
    public interface INckStatusProvider
    {
        /// <summary>Gets the status of the last operation.</summary>
        NckStatus Status { get; }
    }
}
