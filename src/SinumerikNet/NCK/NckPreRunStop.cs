namespace Sinumerik.Advanced
{
    /// <summary>Specifies when a GUD variable causes a pre-run stop (SYNR, SYNW, SYNRW).</summary>
    public enum NckPreRunStop
    {
        /// <summary>No pre-run stop.</summary>
        None = 0,
        /// <summary>Pre-run stop on reading.</summary>
        Read = 1,
        /// <summary>Pre-run stop on writing.</summary>
        Write = 2,
        /// <summary>Pre-run stop on reading and writing.</summary>
        ReadWrite = Read | Write,
    }
}
