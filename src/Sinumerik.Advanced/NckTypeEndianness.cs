namespace Sinumerik.Advanced
{
    /// <summary>Specifies the order of the bytes of an NC type when it is represented as a byte array.</summary>
    public enum NckTypeEndianness
    {
        /// <summary>The least significant byte comes first.</summary>
        LittleEndian = 0,
        /// <summary>The most significant byte comes first.</summary>
        BigEndian = 1,
    }
}
