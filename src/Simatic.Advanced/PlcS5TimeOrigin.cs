namespace Simatic.Advanced
{
    /// <summary>
    /// <para>
    /// Defines identifiers that represent S5 time origins.
    /// </para>
    /// </summary>
    public enum PlcS5TimeOrigin
    {
        /// <summary>
        /// <para>
        /// Time origin is timer of ten milliseconds.
        /// </para>
        /// </summary>
        TenMilliseconds = 0,
        /// <summary>
        /// <para>
        /// Time origin is timer of one hundred milliseconds.
        /// </para>
        /// </summary>
        OneHundredMilliseconds = 1,
        /// <summary>
        /// <para>
        /// Time origin is timer of one second.
        /// </para>
        /// </summary>
        OneSecond = 2,
        /// <summary>
        /// <para>
        /// Time origin is timer of ten seconds.
        /// </para>
        /// </summary>
        TenSeconds = 3
    }
}
