using System.Collections;
using System.Collections.Generic;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents an array in the PLC.
    /// </summary>
    public interface IPlcArray : IPlcValue, IEnumerable
    {
        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        object this[int index] { get; }

        /// <summary>
        /// Returns the element at the specified index as a value of its own.
        /// </summary>
        IPlcValue GetElement(int index);
    }

    /// <summary>
    /// Represents a typed array in the PLC.
    /// </summary>
    /// <typeparam name="T">The CLR type of an element.</typeparam>
    /// <typeparam name="TElement">The PLC value type of an element.</typeparam>
    public interface IPlcArray<T, TElement> : IPlcArray, IPlcValue<T[]>, IEnumerable<T>
        where TElement : IPlcValue<T>
    {
        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        new T this[int index] { get; }

        /// <summary>
        /// Returns the element at the specified index as a value of its own.
        /// </summary>
        new TElement GetElement(int index);
    }
}
