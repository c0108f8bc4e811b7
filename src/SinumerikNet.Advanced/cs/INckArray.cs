using System.Collections;

namespace Sinumerik.Advanced
{
    /// <summary>Represents a value of an NC array type.</summary>
    public interface INckArray : INckValue, IEnumerable
    {
        /// <summary>Gets the number of the elements.</summary>
        int Length { get; }

        /// <summary>Gets the element at the specified index.</summary>
        /// <param name="index">The zero-based index of the element.</param>
        object this[int index] { get; }

        /// <summary>Gets a value object for the element at the specified index.</summary>
        /// <param name="index">The zero-based index of the element.</param>
        /// <returns>The value object of the element.</returns>
        INckValue GetElement(int index);
    }
}
