using System.Collections.Generic;

namespace Sinumerik.Advanced
{
    /// <summary>Represents a value of an NC array type with elements of the framework type <typeparamref name="T"/>.</summary>
    /// <typeparam name="T">The framework type of the elements.</typeparam>
    /// <typeparam name="TElement">The value type of an element.</typeparam>
    public interface INckArray<T, TElement> : INckArray, INckValue<T[]>, IEnumerable<T>
        where TElement : INckValue<T>
    {
        /// <summary>Gets the element at the specified index.</summary>
        /// <param name="index">The zero-based index of the element.</param>
        new T this[int index] { get; }

        /// <summary>Gets a value object for the element at the specified index.</summary>
        /// <param name="index">The zero-based index of the element.</param>
        /// <returns>The value object of the element.</returns>
        new TElement GetElement(int index);
    }
}
