using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Sinumerik.Advanced
{
    /// <summary>Represents SINUMERIK NC arbitrary data type.</summary>
    /// <remarks>Scalar types are 8-bit to 64-bit floating-point or integer and string. Array or matrix types are 1-dimensional or 2-dimensional list of scalar type and have up to 32,767 elements in total.</remarks>
    /// <seealso cref="T:Sinumerik.Advanced.NckBooleanArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckBooleanMatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckBooleanType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckByteArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckByteMatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckByteType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckCharArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckCharMatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckCharType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckDoubleArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckDoubleMatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckDoubleType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckFloatArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckFloatMatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckFloatType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckInt16ArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckInt16MatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckInt16Type"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckInt32ArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckInt32MatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckInt32Type"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckStringType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckUInt16ArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckUInt16MatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckUInt16Type"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckUInt32ArrayType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckUInt32MatrixType"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckUInt32Type"/>
    /// <seealso cref="T:Sinumerik.Advanced.NckValue"/>
    public abstract class NckType : INckSymbol, INckEntity
    {
        /// <summary>Represents the maximum length of the strings, or the maximum number of the elements in the arrays and matrices.</summary>
        public const int MaxLength = 32767;
        /// <summary>Represents the maximum number of the dimensions in an array, that is 2.</summary>
        public const int MaxRank = 2;
        /// <summary>Represents the minimum length of the strings, or the minimum number of the elements in the arrays and matrices.</summary>
        public const int MinLength = 0;
        /// <summary>Represents the minimum number of the dimensions in an array, that is 0.</summary>
        public const int MinRank = 0;

        /// <summary>
        /// Holds the shape, identity and encoding of the type. Equality, hashing and the instance
        /// cache all key on it, so it must not change after construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckTypeInfo info;
        /// <summary>
        /// Derived once in the constructor from the identity. It is null when the identity is
        /// neither an address nor a module identity, which makes IsAbsolute false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckAddress address;
        /// <summary>
        /// The only mutable state. It takes no part in Equals or GetHashCode, so changing it never
        /// affects cache lookups.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;

        /// <summary>Gets the byte size of the NC type.</summary>
        /// <value>The byte size of the NC type.</value>
        public abstract int Size
        {
            get;
        }

        /// <summary>Creates a new entity of the current NC type.</summary>
        /// <returns>The entity of the current NC type.</returns>
        public abstract INckEntity CreateEntity();

        /// <summary>Gets the byte array which represents the specified value.</summary>
        /// <param name="value">The value to be represented.</param>
        /// <returns>The byte array which represents the value.</returns>
        public abstract byte[] GetData(object value);

        /// <summary>Gets the value which is represented by the specified byte array.</summary>
        /// <param name="data">The byte array which represents the value.</param>
        /// <returns>The value represented by the byte array.</returns>
        public abstract object GetValue(byte[] data);

        /// <summary>
        /// Every instance registers itself in the shared cache under its info. HybridDictionary.Add
        /// throws on a duplicate key, so a second construction with an equal info fails. Instances
        /// are obtained through GetOrCreate, which checks the cache first.
        /// </summary>
        internal NckType(NckTypeInfo info)
        {
            Guard.AgainstNullArgument(info, nameof(info));
            this.info = info;
            // An explicit address is used as is. A module identity becomes an address over that
            // module with the default range.
            var absolute = this.info.GetIdentity() as NckAddress;
            if (absolute != null)
                this.address = absolute;
            else
            {
                var moduleIdentity = this.info.GetIdentity() as NckModuleIdentity;
                if (moduleIdentity != null)
                    this.address = new NckAddress(moduleIdentity.Module, NckRange.Default);
            }
            // The constructor runs inside GetOrCreate while the same thread already holds
            // cacheLock. Monitor locks are reentrant, so taking it again here does not block.
            lock (cacheLock)
            {
                cache.Add(this.info, this);
            }
        }

        /// <summary>
        /// Maps each NckTypeInfo to the single NckType built for it. Entries are only added, never
        /// removed in this class, so each distinct type stays reachable for the process lifetime.
        /// All reads and writes go through cacheLock.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly HybridDictionary cache = new HybridDictionary();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly object cacheLock = new object();

        /// <summary>Gets the absolute address of the associated device symbol.</summary>
        /// <value>The absolute address of the associated device symbol, or null if it has not been assigned.</value>
        public NckAddress Address
        {
            get { return address; }
        }

        /// <summary>Gets the default value of the NC type.</summary>
        /// <value>The default value of the NC type.</value>
        /// <remarks>
        /// The default value of the scalar types equal to the default constructors of the corresponding framework types. The default value of the array or matrix types equal to the arrays or matrices of them.
        /// </remarks>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.Length"/>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.Rank"/>
        public virtual object DefaultValue
        {
            get
            {
                // For array types the length argument sizes the framework array. For example,
                // FrameworkType double[] with Length 5 yields a double[5] of zeros.
                if (IsArray)
                    return Activator.CreateInstance(FrameworkType, Length);
                // Scalars get the parameterless value: 0, false or '\0'.
                return Activator.CreateInstance(FrameworkType);
            }
        }

        /// <summary>Gets or sets an arbitrary description for the NC type.</summary>
        /// <value>An arbitrary description for the NC type.</value>
        /// <remarks>NC types are identified by their identities not by their descriptions.</remarks>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.Identity"/>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.Name"/>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>Gets the type of the underlying framework type.</summary>
        /// <value>The type of the underlying framework type.</value>
        /// <remarks>
        /// NC types and the framework types have a simple mapping. Scalar types are 8-bit to 64-bit floating-point or integer and string. Array or matrix types are 1-dimensional or 2-dimensional list of scalar type and have up to 32,767 elements in total.
        /// </remarks>
        public Type FrameworkType
        {
            // For arrays and matrices this is the array type itself, not its element type.
            get { return this.info.GetElementType(); }
        }

        /// <summary>Gets a value indicating whether there is an element type under this actual element type.</summary>
        /// <value>true if the NC type is an array with at least one element, otherwise false.</value>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.IsArray"/>
        public bool HasElementType
        {
            // A declared array with Length 0 has no element type, so GetElementType returns null
            // for it.
            get { return IsArray && this.info.GetCount() > 0; }
        }

        /// <summary>Gets the identity of the associated device symbol.</summary>
        /// <value>The identity of the associated device symbol, or null if it has not been assigned.</value>
        public NckIdentity Identity
        {
            get { return this.info.GetIdentity(); }
        }

        /// <summary>Gets a value indicating whether the associated device symbol is positioned at a well-known location.</summary>
        /// <value>true if the associated device symbol is positioned at a well-known location, otherwise false.</value>
        /// <remarks>The associated device symbol is positioned at a well-known location if its absolute address has been assigned to the NC type.</remarks>
        public bool IsAbsolute
        {
            // True both for explicit addresses and for module identities, since the constructor
            // turns the latter into an address.
            get { return Address != null; }
        }

        /// <summary>Gets a value indicating whether the NC type is an array.</summary>
        /// <value>true if the NC type is an array, otherwise false.</value>
        /// <remarks>
        /// Scalar types are 8-bit to 64-bit floating-point or integer and string. An array is a derived data type and has up to 32,767 elements of the scalar type in total in 1-dimensional or 2-dimensional list. There is no two-dimensional string type.
        /// </remarks>
        public bool IsArray
        {
            // Decided by the framework type, so a string is never an array here even though it
            // carries a length.
            get { return this.info.GetElementType().IsArray; }
        }

        /// <summary>Gets a value indicating whether the NC type is a class.</summary>
        /// <value>true if the NC type is a class, otherwise false.</value>
        public bool IsClass
        {
            // True for strings and for every array type.
            get { return this.info.GetElementType().IsClass; }
        }

        /// <summary>Gets the count of the elements in the array.</summary>
        /// <value>The count of the elements in the array within NC.</value>
        /// <remarks>If the NC type represents a scalar, the length is -1.</remarks>
        public int Length
        {
            get { return this.info.GetCount(); }
        }

        /// <summary>Gets the user defined name of the NC type.</summary>
        /// <value>The user defined name of the NC type.</value>
        /// <remarks>NC types are identified by their identities not by their names.</remarks>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.Description"/>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.Identity"/>
        public NckName Name
        {
            get { return this.info.GetName(); }
        }

        /// <summary>Gets the dimension of the elements in the array.</summary>
        /// <value>The dimension of the elements in the array within NC.</value>
        public int Rank
        {
            // The factory treats -1 here as a scalar. Otherwise the presence of dimensions decides
            // between array and matrix.
            get { return this.info.GetElementCount(); }
        }

        /// <summary>
        /// A type acts as its own entity type.
        /// </summary>
        NckType INckEntity.Type
        {
            get { return this; }
        }

        /// <summary>Gets the basic data type of the NC type.</summary>
        /// <value>The basic data type of the scalar types, or the element type of the array or matrix types.</value>
        public NckTypeCode TypeCode
        {
            get { return this.info.GetTypeCode(); }
        }

        /// <summary>Gets the direction of the bytes of the NC type when they are represented as a byte array.</summary>
        /// <value>The direction of the bytes of the NC type when they are represented as a byte array.</value>
        public NckTypeEndianness TypeEndianness
        {
            get { return this.info.GetEndianness(); }
        }

        /// <summary>Casts an instance of an array or matrix type to a different instance of the same array or matrix type according to the specified range.</summary>
        /// <value>If an element of the array or matrix is indexed, the new instance of the NC type cannot be an array or matrix. If the whole array or matrix is indexed, and the new instance of the NC type is an array or matrix then it is acceptable. Otherwise the current NC type is cast to the specified index of the array or matrix.</value>
        /// <exception cref="T:System.InvalidOperationException">The property has been called on a non-array or matrix NC type.</exception>
        public NckType this[string range]
        {
            get
            {
                // Text of two or more characters after trimming is wrapped as "[" + text + "]"
                // before parsing, unless it starts with '[' or ends with ']'. Shorter text is
                // passed through unchanged, and null goes straight to NckRange.Parse.
                range = range?.Trim();
                if (range != null && range.Length >= 2 && range[0] != '[' && range[range.Length - 1] != ']')
                    range = "[" + range + "]";
                return Cast(NckRange.Parse(range));
            }
        }

        /// <summary>Casts an instance of an array type to a different instance of the same array type according to the specified index.</summary>
        /// <param name="index">An index to be used when casting an instance of an one-dimensional array type to a different instance of the same one-dimensional array type.</param>
        /// <value>If an element of the one-dimensional array is indexed, the new instance of the NC type cannot be an array. If a whole one-dimensional array is indexed, and the new instance of the NC type is an array then it is acceptable. Otherwise the current NC type is cast to the specified index of the one-dimensional array.</value>
        /// <exception cref="T:System.InvalidOperationException">The property has been called on a non-array NC type.</exception>
        public NckType this[int index]
        {
            // endIndex -1 selects a single element rather than a run.
            get { return this[index, -1]; }
        }

        /// <summary>Casts an instance of an array type to a different instance of the same array type according to the specified range in the one-dimensional array.</summary>
        /// <param name="index">The index to be used when casting an instance of an one-dimensional array type to a different instance of the same one-dimensional array type.</param>
        /// <param name="endIndex">The end index to be used when casting an instance of a one-dimensional array type to a different instance of the same one-dimensional array type.</param>
        /// <value>If an element of the one-dimensional array is indexed, the new instance of the NC type cannot be an array. If a whole one-dimensional array is indexed, and the new instance of the NC type is an array then it is acceptable. Otherwise the current NC type is cast to the specified range in the one-dimensional array.</value>
        /// <exception cref="T:System.InvalidOperationException">The property has been called on a non-array NC type.</exception>
        public NckType this[int index, int endIndex = -1]
        {
            // A u of -1 marks the first matrix index as unused.
            get { return this[-1, index, endIndex]; }
        }

        /// <summary>Casts an instance of an array type to a different instance of the same array type according to the specified index in the two-dimensional array.</summary>
        /// <param name="u">The first index to be used when casting an instance of an two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <param name="index">The second index to be used when casting an instance of an two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <param name="endIndex">The end index to be used when casting an instance of a two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <value>If an element of the two-dimensional array is indexed, the new instance of the NC type cannot be an array. If a whole two-dimensional array is indexed, and the new instance of the NC type is an array then it is acceptable. Otherwise the current NC type is cast to the specified range in the two-dimensional array.</value>
        /// <exception cref="T:System.InvalidOperationException">The property has been called on a non-array NC type.</exception>
        public NckType this[int u, int index, int endIndex = -1]
        {
            // A c of -1 marks the second matrix index as unused, so this overload addresses one
            // index plus an optional run.
            get { return this[u, -1, index, endIndex]; }
        }

        /// <summary>Casts an instance of an array type to a different instance of the same array type according to the specified range in the two-dimensional array.</summary>
        /// <param name="u">The first index to be used when casting an instance of an two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <param name="c">The second index to be used when casting an instance of an two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <param name="index">The second index to be used when casting an instance of a two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <param name="endIndex">The end index to be used when casting an instance of a two-dimensional array type to a different instance of the same two-dimensional array type.</param>
        /// <value>If an element of the two-dimensional array is indexed, the new instance of the NC type cannot be an array. If a whole two-dimensional array is indexed, and the new instance of the NC type is an array then it is acceptable. Otherwise the current NC type is cast to the specified range in the two-dimensional array.</value>
        /// <exception cref="T:System.InvalidOperationException">The property has been called on a non-array NC type.</exception>
        public NckType this[int u, int c, int index, int endIndex = -1]
        {
            get
            {
                // With no end index the range is a single element.
                if (endIndex == -1)
                    return Cast(new NckRange(u, c, index));
                // endIndex is inclusive. For example, index 2 with endIndex 5 gives a count of 4.
                int count = endIndex + 1 - index;
                return Cast(new NckRange(u, c, index, count));
            }
        }

        /// <summary>Gets the framework type for a specified NC type code.</summary>
        /// <param name="typeCode">System.NckTypeCode that represents the NC type code to match a System.Type.</param>
        /// <returns>A System.Type instance for the corresponding NC type code.</returns>
        public static Type GetType(NckTypeCode typeCode)
        {
            // The mapping is fixed and mirrors GetTypeCode. Byte is signed (sbyte), Int is 16-bit,
            // Word is unsigned 16-bit, DInt is 32-bit and DWord is unsigned 32-bit. Empty maps to
            // void, and any other code throws ArgumentException.
            if (typeCode == NckTypeCode.Empty)
                return typeof(void);
            if (typeCode == NckTypeCode.Boolean)
                return typeof(bool);
            if (typeCode == NckTypeCode.Char)
                return typeof(char);
            if (typeCode == NckTypeCode.Byte)
                return typeof(sbyte);
            if (typeCode == NckTypeCode.Int)
                return typeof(short);
            if (typeCode == NckTypeCode.Word)
                return typeof(ushort);
            if (typeCode == NckTypeCode.DInt)
                return typeof(int);
            if (typeCode == NckTypeCode.DWord)
                return typeof(uint);
            if (typeCode == NckTypeCode.Float)
                return typeof(float);
            if (typeCode == NckTypeCode.Double)
                return typeof(double);
            if (typeCode == NckTypeCode.String)
                return typeof(string);
            throw new ArgumentException(Messages.InvalidOperation());
        }

        /// <summary>Returns the System.NckTypeCode that corresponds to a particular System.Type.</summary>
        /// <param name="type">The super class of the System.Type is System.ValueType or System.String for a scalar NC type, or System.Array for an array or matrix NC type.</param>
        /// <returns>System.NckTypeCode that corresponds to a particular System.Type.</returns>
        public static NckTypeCode GetTypeCode(Type type)
        {
            // Only scalars and one-dimensional arrays of them are accepted. byte, long, string[]
            // and rectangular arrays such as int[,] throw ArgumentException, and string maps only
            // as a scalar.
            Guard.AgainstNullArgument(type, nameof(type));
            if (type == typeof(bool) 
                || type == typeof(bool[]))
                return NckTypeCode.Boolean;
            if (type == typeof(char)
                || type == typeof(char[]))
                return NckTypeCode.Char;
            if (type == typeof(sbyte)
                || type == typeof(sbyte[]))
                return NckTypeCode.Byte;
            if (type == typeof(short)
                || type == typeof(short[]))
                return NckTypeCode.Int;
            if (type == typeof(ushort)
                || type == typeof(ushort[]))
                return NckTypeCode.Word;
            if (type == typeof(int)
                || type == typeof(int[]))
                return NckTypeCode.DInt;
            if (type == typeof(uint)
                || type == typeof(uint[]))
                return NckTypeCode.DWord;
            if (type == typeof(float)
                || type == typeof(float[]))
                return NckTypeCode.Float;
            if (type == typeof(double)
                || type == typeof(double[]))
                return NckTypeCode.Double;
            if (type == typeof(string))
                return NckTypeCode.String;
            throw new ArgumentException(Messages.TypeMismatch());
        }

        /// <summary>Gets a value indicating whether the specified System.NckTypeCode is one of the NC SimpleType.</summary>
        /// <param name="typeCode">System.NckTypeCode that represents the NC type code.</param>
        /// <returns>true if the specified System.NckTypeCode is one of the NC SimpleType, otherwise false.</returns>
        public static bool IsSupportedArrayType(NckTypeCode typeCode)
        {
            // String and Empty are excluded, so MakeArrayType refuses them.
            return typeCode == NckTypeCode.Boolean
                || typeCode == NckTypeCode.Char
                || typeCode == NckTypeCode.Byte
                || typeCode == NckTypeCode.Word
                || typeCode == NckTypeCode.DWord
                || typeCode == NckTypeCode.Int
                || typeCode == NckTypeCode.DInt
                || typeCode == NckTypeCode.Float
                || typeCode == NckTypeCode.Double;
        }

        /// <summary>Creates a new instance of the framework object that corresponds the current NC type.</summary>
        /// <returns>The instance of the framework object that corresponds the current NC type.</returns>
        /// <exception cref="T:System.InvalidOperationException">The entity created for the current NC type is not a value.</exception>
        public INckValue CreateValue()
        {
            // The entity must implement INckValue. Types whose entity is not a value throw
            // InvalidOperationException.
            var value = CreateEntity() as INckValue;
            if (value != null)
                return value;
            throw new InvalidOperationException(StringTable.GetString(-305637367));
        }

        public override bool Equals(object other)
        {
            // Any object that is not an NckType compares unequal.
            return Equals(other as NckType);
        }

        public bool Equals(NckType other)
        {
            if (other == null)
                return false;
            // Equality is by info alone, the same key used by GetHashCode and by the cache. The
            // three must stay consistent.
            return this.info.IsEqualTo(other.info);
        }

        /// <summary>Returns the NC type of the items in an array.</summary>
        /// <param name="index">The index of the item in the array.</param>
        /// <returns>The NC type of the item at the specified index, or null if there is no element type.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException">index is negative or greater than the size of the element type under this actual element type of the array.</exception>
        public NckType GetElementType(int index)
        {
            // Stays null when there is no element type, that is, for scalars and zero-length
            // arrays.
            NckType result = null;
            if (HasElementType)
            {
                var id = this.info.GetIdentity();
                int length = this.info.GetCount();
                var selection = this.info.GetDimensions();
                if (selection == null)
                {
                    // index must lie in 0..Length-1. For example, Length 10 allows 0 to 9.
                    Guard.Against(index, StringTable.GetString(-305631242), 0, length - 1);
                    // A length of -1 makes the result a scalar.
                    length = -1;
                    if (id is NckAddress)
                    {
                        var aid = (NckAddress)id;
                        var range = aid.Range.Start;
                        var rhs = range.StartAtLine(range.Line + index);
                        if (id is NckVariableAddress)
                        {
                            var vid = (NckVariableAddress)aid;
                            // A variable address keeps its name; only the range moves.
                            id = new NckVariableAddress(vid.Name, rhs);
                        }
                        else
                            id = new NckAddress(aid.Module, rhs);
                    }
                }
                else
                {
                    // With dimensions the index is checked against the first dimension, which is
                    // then removed.
                    Guard.Against(index, StringTable.GetString(-305631242), 0, selection[0] - 1);
                    length = -1;
                    // A single dimension becomes a plain length, giving a one-dimensional array of
                    // that length.
                    if (selection.Length == 1)
                    {
                        length = selection[0];
                        selection = null;
                    }
                    else
                    {
                        // Dropping the first dimension of {3, 4} leaves {4}, which then collapses
                        // to a one-dimensional array of length 4.
                        var newSelection = new int[selection.Length - 1];
                        Array.Copy(selection, 1, newSelection, 0, newSelection.Length);
                        selection = newSelection;
                        if (selection.Length == 1)
                        {
                            length = selection[0];
                            selection = null;
                        }
                    }

                    // For dimensioned types the address moves by index columns instead of lines.
                    if (id is NckAddress)
                    {
                        var aid = (NckAddress)id;
                        var range = aid.Range.Start;
                        var rhs = range.StartAtColumn(range.Column + index);
                        if (id is NckVariableAddress)
                        {
                            var vid = (NckVariableAddress)aid;
                            id = new NckVariableAddress(vid.Name, rhs);
                        }
                        else
                            id = new NckAddress(aid.Module, rhs);
                    }
                }
                // Goes through the cache, so equal element types share one instance. Identities
                // that are not addresses are passed on unchanged.
                result = Of(this.info.GetTypeCode(), this.info.GetEndianness(), id, length, selection);
            }
            return result;
        }

        public override int GetHashCode()
        {
            // Must agree with Equals, because the cache hashes on the same info.
            return info.GetHashCode();
        }

        /// <summary>Returns the lower bound of an assigned dimension in the one-dimensional array.</summary>
        /// <param name="dimension">A zero-based dimension of the array whose lower bound needs to be determined.</param>
        /// <returns>The lower bound of the specified dimension in the one-dimensional array.</returns>
        public int GetLowerBound(int dimension)
        {
            return info.GetOffset(dimension);
        }

        /// <summary>Returns the upper bound of an assigned dimension in the one-dimensional array.</summary>
        /// <param name="dimension">A zero-based dimension of the array whose upper bound needs to be determined.</param>
        /// <returns>The upper bound of the specified dimension in the one-dimensional array.</returns>
        public int GetUpperBound(int dimension)
        {
            return info.GetDimensionLength(dimension);
        }

        public NckType MakeArrayType()
        {
            // Produces a zero-length array.
            return MakeArrayType(0);
        }

        /// <summary>Makes an array type from a scalar type.</summary>
        /// <param name="length">The maximum length of the one-dimensional array in NC.</param>
        /// <returns>A new array instance based on the scalar instance.</returns>
        /// <exception cref="T:System.NotSupportedException">The current scalar type is an array or string type. This operation is only suitable for the scalar types which are Boolean, Byte, Char, Double, Float, Int16, Int32, UInt16, UInt32.</exception>
        public NckType MakeArrayType(int length)
        {
            // Only non-string scalars can become arrays. Arrays and strings throw
            // NotSupportedException.
            if (IsArray)
                throw new NotSupportedException(StringTable.GetString(-305637261));
            if (!IsSupportedArrayType(TypeCode))
                throw new NotSupportedException(StringTable.GetString(-305637282));
            NckIdentity id = Identity;
            if (id is NckAddress a)
            {
                // An address range is extended to cover length elements. Identities that are not
                // addresses are kept as they are.
                var range = a.Range.EndAfter(length);
                if (id is NckVariableAddress v)
                    id = new NckVariableAddress(v.Name, range);
                else
                    id = new NckAddress(a.Module, range);
            }
            // The result keeps the type code and endianness. No dimensions are given, so it is
            // one-dimensional.
            return Of(TypeCode, TypeEndianness, id, length);
        }

        public override string ToString() 
        {
            var s = String.Empty;
            // A type whose identity is its name prints without a prefix. A scalar named R prints
            // "R", an array with count 10 prints "R[0..10]", and a matrix with dimension lengths 3
            // and 4 prints "R[0..3][0..4]". Otherwise the identity and a space precede the name.
            if (info.GetIdentity() == (NckIdentity)info.GetName())
            {
                if (info.GetCount() == -1) 
                    s = info.GetName().ToString();
                else if (info.GetElementCount() == 2)
                    s = String.Format("{0}[0..{1}][0..{2}]", info.GetName(), info.GetDimensionLength(0), info.GetDimensionLength(1));
                else
                    s = String.Format("{0}[0..{1}]", info.GetName(), info.GetCount());
            }
            else
            {
                if (info.GetCount() == -1) 
                    s = String.Format("{0} {1}", info.GetIdentity(), info.GetName());
                else if (info.GetElementCount() == 2)
                    s = String.Format("{0} {1}[0..{2}][0..{3}]", info.GetIdentity(), info.GetName(), info.GetDimensionLength(0), info.GetDimensionLength(1));
                else
                    s = String.Format("{0} {1}[0..{2}]", info.GetIdentity(), info.GetName(), info.GetCount());
            }
            return s;
        }

        /// <summary>Gets the byte array which represents the data of a framework vlue.</summary>
        /// <param name="value">A value object instance, that is a structure.</param>
        /// <returns>The byte array which represents the data of a framework vlue.</returns>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.TypeEndianness"/>
        protected byte[] GetData<T>(T value) where T : new()
        {
            // Encoding is little-endian unless the type is explicitly BigEndian.
            Encoder<T> coder = SerializerBase<T>.GetLittleEndian();
            if (TypeEndianness == NckTypeEndianness.BigEndian)
                coder = SerializerBase<T>.GetBigEndian();
            return coder.Encode(value);
        }

        /// <summary>Gets the byte array which represents the data of array of framework values.</summary>
        /// <param name="array">An array of value object instance, that is the array of structure.</param>
        /// <param name="size">The byte size of the type of an element in array.</param>
        /// <returns>The byte array which represents the data of array of framework values.</returns>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.TypeEndianness"/>
        protected byte[] GetData<T>(T[] array, int size) where T : new()
        {
            // Elements are placed at fixed strides. For example, three elements of size 4 give 12
            // bytes, with element 2 at offset 8. size must be at least the encoded length of one
            // element.
            var result = new byte[array.Length * size];
            Encoder<T> coder = SerializerBase<T>.GetLittleEndian();
            if (TypeEndianness == NckTypeEndianness.BigEndian)
                coder = SerializerBase<T>.GetBigEndian();
            for (int i = 0; i < array.Length; i++)
            {
                var bytes = coder.Encode(array[i]);
                Array.Copy(bytes, 0, result, i * size, bytes.Length);
            }
            return result;
        }

        /// <summary>Gets the a value object which represents from a framework byte array.</summary>
        /// <param name="data">A byte array instance whose items are encoding the structured value.</param>
        /// <returns>A value object instance which represents from a framework byte array.</returns>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.TypeEndianness"/>
        protected T GetValue<T>(byte[] data) where T : new()
        {
            // Uses the same endianness choice as encoding, so a round trip through GetData and
            // GetValue keeps the value.
            if (TypeEndianness == NckTypeEndianness.BigEndian)
                return SerializerBase<T>.GetBigEndian().Decode(data);
            else
                return SerializerBase<T>.GetLittleEndian().Decode(data);
        }

        /// <summary>Gets the array which represents from a framework byte array.</summary>
        /// <param name="data">A byte array instance whose items are encoding the array of structured values.</param>
        /// <param name="size">The byte size of the type of an element in array.</param>
        /// <returns>The a value object instance array which represents from a framework byte array.</returns>
        /// <seealso cref="P:Sinumerik.Advanced.NckType.TypeEndianness"/>
        protected T[] GetValue<T>(byte[] data, int size) where T : new()
        {
            // The count comes from Length, not from data.Length. data must hold at least Length *
            // size bytes. This overload only suits array types, since a Length of -1 would make
            // new T[-1] throw.
            var result = new T[Length];
            Encoder<T> coder = SerializerBase<T>.GetLittleEndian();
            if (TypeEndianness == NckTypeEndianness.BigEndian)
                coder = SerializerBase<T>.GetBigEndian();
            for (int i = 0; i < Length; i++)
                result[i] = coder.DecodeAt(data, i * size);
            return result;
        }

        /// <summary>
        /// Produces this type bound to a new identity, keeping the type code and endianness.
        /// </summary>
        internal virtual NckType Rebind(NckIdentity identity)
        {
            Guard.AgainstNullArgument(identity, nameof(identity));
            var that = info;
            var isArray = IsArray;
            var address = Address;
            NckRange? aRange = address?.Range;
            IReadOnlyList<int> selection = null;
            // Only addressed types are relocated; otherwise the identity is used as given.
            if (address != null)
            {
                NckModule module = address.Module;
                var ma = identity as NckModuleIdentity;
                // The module of the new identity replaces the current one only when that identity
                // is not bound.
                if (ma != null && !ma.IsBound())
                    module = ma.Module;
                var ra = identity as NckAddress;
                // An address identity supplies its own range.
                aRange = identity is NckAddress ? ra.Range : aRange;
                selection = (identity as NckVariableAlias)?.Indices;
                // An alias with indices selects part of the array.
                if (selection != null)
                {
                    var length = that.GetCount();
                    var ss = that.GetDimensions();
                    if (ss == null)
                    {
                        // For a one-dimensional array the indices pick one element, so the result
                        // is a scalar.
                        aRange = aRange.Value.ShiftLine(length, selection);
                        isArray = false;
                    }
                    else
                    {
                        aRange = aRange.Value.ShiftByIndexes(ss, selection);
                        // A matrix stays an array only while fewer indices than dimensions are
                        // given. With dimensions {3, 4}, one index leaves an array and two give a
                        // scalar.
                        isArray = selection.Count < ss.Length;
                    }
                }
                // The new identity becomes the relocated address.
                identity = address.Relocate(module, aRange.Value);
            }
            // Name precedence is the new identity if it is a name, then the old identity if it is
            // a name, then the old name.
            NckName name = (identity as NckName) ?? that.GetIdentity() as NckName ?? that.GetName();
            Type type = that.GetElementType();
            int length1 = aRange != null ? aRange.Value.Count : that.GetCount();
            // Dimensions survive only when no range applies or the range has count -1.
            int[] selection1 = aRange == null || aRange.Value.Count == -1 ? that.GetDimensions() : null;
            if (isArray == false)
            {
                // A scalar result uses the element type of an array framework type.
                if (type.IsArray)
                    type = type.GetElementType();
                // Strings keep a length even as scalars: the range count when one is set,
                // otherwise the original count. Other scalars get -1.
                if (that.GetTypeCode() == NckTypeCode.String && aRange != null && aRange.Value.Count != -1)
                    length1 = aRange.Value.Count;
                else
                    length1 = that.GetTypeCode() == NckTypeCode.String ? that.GetCount() : -1;
                selection1 = null;
            }
            return Of(that.GetTypeCode(), that.GetEndianness(), type, identity, name, length1, selection1);
        }

        /// <summary>
        /// Returns this type narrowed to range, with the same code, endianness and framework type.
        /// Its length becomes range.Count.
        /// </summary>
        private NckType Cast(NckRange range)
        {
            var that = info;
            var address = Address;
            NckIdentity id = that.GetIdentity();
            if (address != null)
            {
                // An unchanged range returns this instance instead of a new one.
                if (address.Range == range)
                    return this;
                if (IsAbsolute)
                {
                    // Relocation needs a module identity. Other identities throw
                    // InvalidOperationException.
                    var ia = id as NckModuleIdentity;
                    if (ia == null)
                        throw new InvalidOperationException(StringTable.GetString(-305646786));
                    id = address.Relocate(address.Module, range);
                }
            }

            // Uses the current identity as the name when it is one, else the current name.
            NckName name = (that.GetIdentity() as NckName) ?? that.GetName();

            return Of(that.GetTypeCode(), that.GetEndianness(), that.GetElementType(), id, name, range.Count);
        }

        /// <summary>Gets the NC type object corresponding to a specified type argument.</summary>
        /// <returns>An NC type object.</returns>
        public static NckType Of<T>()
        {
            return Of(typeof(T));
        }

        public static NckType Of<T>(NckIdentity identity)
        {
            return Of(typeof(T), identity);
        }

        public static NckType Of<T>(NckIdentity identity, int length)
        {
            return Of(typeof(T), identity, length);
        }

        public static NckType Of<T>(NckIdentity identity, NckName name)
        {
            return Of(typeof(T), identity, name);
        }

        public static NckType Of<T>(NckIdentity identity, NckName name, int length)
        {
            return Of(typeof(T), identity, name, length);
        }

        /// <summary>Gets the NC type object corresponding to a framework type.</summary>
        /// <param name="type">A scalar type, a string type, or an array type. The element types of the array are scalar type.</param>
        /// <returns>An NC type object.</returns>
        public static NckType Of(Type type)
        {
            Guard.AgainstNullArgument(type, nameof(type));
            // Defaults to little-endian, with the identity taken from the type code's name.
            return Of(GetTypeCode(type), NckTypeEndianness.LittleEndian, type);
        }

        public static NckType Of(Type type, NckIdentity identity)
        {
            Guard.AgainstNullArgument(type, nameof(type));
            return Of(GetTypeCode(type), NckTypeEndianness.LittleEndian, type, identity);
        }

        public static NckType Of(Type type, NckIdentity identity, int length)
        {
            Guard.AgainstNullArgument(type, nameof(type));
            return Of(GetTypeCode(type), NckTypeEndianness.LittleEndian, type, identity, length);
        }

        public static NckType Of(Type type, NckIdentity identity, NckName name)
        {
            Guard.AgainstNullArgument(type, nameof(type));
            return Of(GetTypeCode(type), NckTypeEndianness.LittleEndian, type, identity, name);
        }

        public static NckType Of(Type type, NckIdentity identity, NckName name, int length)
        {
            Guard.AgainstNullArgument(type, nameof(type));
            return Of(GetTypeCode(type), NckTypeEndianness.LittleEndian, type, identity, name, length);
        }

        /// <summary>Gets the NC type object corresponding to a specified type code.</summary>
        /// <param name="typeCode">The NC type code of the type that you want.</param>
        /// <returns>An NC type object.</returns>
        /// <remarks>If the NC type code is NckTypeCode.Empty, System.String or any of the scalar types, the result is a scalar NC type.</remarks>
        /// <seealso cref="T:Sinumerik.Advanced.NckBooleanType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckByteType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckCharType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckDoubleType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckFloatType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckInt16Type"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckInt32Type"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckStringType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckUInt16Type"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckUInt32Type"/>
        public static NckType Of(NckTypeCode typeCode)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, NckTypeEndianness.LittleEndian, type);
        }

        /// <summary>Gets the NC type object corresponding to a specified type code.</summary>
        /// <param name="typeCode">The NC type code of the type that you want.</param>
        /// <param name="typeEndianness">The NC type endianness of the type that you want.</param>
        /// <param name="identity">The identity of the type that you want.</param>
        /// <returns>An NC type object.</returns>
        /// <remarks>If the NC type code is NckTypeCode.Empty, System.String or any of the scalar types which are Boolean, Byte, Char, Double, Float, Int16, Int32, UInt16 or UInt32, the result is a scalar NC type.</remarks>
        /// <seealso cref="T:Sinumerik.Advanced.NckBooleanType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckByteType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckCharType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckDoubleType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckFloatType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckInt16Type"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckInt32Type"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckStringType"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckUInt16Type"/>
        /// <seealso cref="T:Sinumerik.Advanced.NckUInt32Type"/>
        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, int length)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, length);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, int length, IEnumerable<int> dimensions)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, length, dimensions);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, IEnumerable<int> dimensions)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, dimensions);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, NckName name)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, name);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, NckName name, int length)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, name, length);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, NckName name, int length, IEnumerable<int> dimensions)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, name, length, dimensions);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, NckIdentity identity, NckName name, IEnumerable<int> dimensions)
        {
            Type type = GetType(typeCode);
            return Of(typeCode, typeEndianness, type, identity, name, dimensions);
        }

        /// <summary>Gets the NC type object corresponding to a specified type code.</summary>
        /// <param name="typeCode">The NC type code of the type that you want.</param>
        /// <param name="typeEndianness">The NC type endianness of the type that you want.</param>
        /// <param name="frameworkType">The framework type corresponding the NC type.</param>
        /// <returns>An NC type object.</returns>
        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType)
        {
            // The type code's name serves as both identity and name; for example,
            // NckTypeCode.Double gives "Double". Length -1 makes it a scalar.
            return Of(typeCode, typeEndianness, frameworkType, (NckIdentity)typeCode.ToString(), -1);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity)
        {
            return Of(typeCode, typeEndianness, frameworkType, identity, -1);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, int length)
        {
            // The name defaults to the type code's name.
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, identity, typeCode.ToString(), length, null));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, IEnumerable<int> dimensions)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, identity, typeCode.ToString(), -1, dimensions));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, int length, IEnumerable<int> dimensions)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, identity, typeCode.ToString(), length, dimensions));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, int length)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, typeCode.ToString(), typeCode.ToString(), length, null));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, IEnumerable<int> dimensions)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, typeCode.ToString(), typeCode.ToString(), -1, dimensions));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, NckName name)
        {
            return Of(typeCode, typeEndianness, frameworkType, identity, name, -1);
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, NckName name, int length)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, identity, name, length, null));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, NckName name, IEnumerable<int> dimensions)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, identity, name, -1, dimensions));
        }

        public static NckType Of(NckTypeCode typeCode, NckTypeEndianness typeEndianness, Type frameworkType, NckIdentity identity, NckName name, int length, IEnumerable<int> dimensions)
        {
            return GetOrCreate<NckType>(new NckTypeInfo(typeCode, typeEndianness, frameworkType, identity, name, length, dimensions));
        }

        private static T GetOrCreate<T>(NckTypeInfo info) where T : NckType
        {
            Guard.AgainstNullArgument(info, nameof(info));
            // The creator delegate is built once per T and kept in a static field. Two threads
            // arriving together may each store an equivalent delegate, and the last write stays.
            return GetOrCreate<T>(info, TypeFactory<T>.Creator ?? (TypeFactory<T>.Creator = new Func<NckTypeInfo, T>(TypeFactory<T>.Instance.Create)));
        }

        private static T GetOrCreate<T>(NckTypeInfo info, Func<NckTypeInfo, T> factory) where T : NckType
        {
            Guard.AgainstNullArgument(info, nameof(info));
            Guard.AgainstNullArgument(factory, "factory");
            T type = default(T);
            lock (cacheLock)
            {
                // Lookup and creation happen under one lock, so concurrent requests for equal info
                // get the same instance. A missing key reads as null. The constructor adds the new
                // instance to the cache itself.
                type = (T)cache[info];
                // The factory returns null for codes it does not handle, such as Empty. Nothing is
                // cached then, and null reaches the caller.
                if (type == null)
                    type = factory(info);
            }
            return type;
        }

        [Serializable]
        private sealed class TypeFactory<T> where T : NckType
        {
            /// <summary>
            /// Static fields exist per closed generic type, so each T has its own creator.
            /// </summary>
            public static Func<NckTypeInfo, T> Creator;
            public static readonly TypeFactory<T> Instance = new TypeFactory<T>();

            internal T Create(NckTypeInfo info)
            {
                var typeCode = info.GetTypeCode();
                // An element count of -1 marks a scalar. Otherwise the absence of dimensions picks
                // a one-dimensional array over a matrix.
                var isScalar = info.GetElementCount() == -1;
                var isArray = info.GetDimensions() == null;

                if (typeCode == NckTypeCode.Boolean)
                {
                    if (isScalar)
                        return new NckBooleanType(info) as T;
                    if (isArray)
                        return new NckBooleanArrayType(info) as T;
                    return new NckBooleanMatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.Char)
                {
                    if (isScalar)
                        return new NckCharType(info) as T;
                    if (isArray)
                        return new NckCharArrayType(info) as T;
                    return new NckCharMatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.Byte)
                {
                    if (isScalar)
                        return new NckByteType(info) as T;
                    if (isArray)
                        return new NckByteArrayType(info) as T;
                    return new NckByteMatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.Int)
                {
                    if (isScalar)
                        return new NckInt16Type(info) as T;
                    if (isArray)
                        return new NckInt16ArrayType(info) as T;
                    return new NckInt16MatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.DInt)
                {
                    if (isScalar)
                        return new NckInt32Type(info) as T;
                    if (isArray)
                        return new NckInt32ArrayType(info) as T;
                    return new NckInt32MatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.Float)
                {
                    if (isScalar)
                        return new NckFloatType(info) as T;
                    if (isArray)
                        return new NckFloatArrayType(info) as T;
                    return new NckFloatMatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.Double)
                {
                    if (isScalar)
                        return new NckDoubleType(info) as T;
                    if (isArray)
                        return new NckDoubleArrayType(info) as T;
                    return new NckDoubleMatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.Word)
                {
                    if (isScalar)
                        return new NckUInt16Type(info) as T;
                    if (isArray)
                        return new NckUInt16ArrayType(info) as T;
                    return new NckUInt16MatrixType(info) as T;
                }
                if (typeCode == NckTypeCode.DWord)
                {
                    if (isScalar)
                        return new NckUInt32Type(info) as T;
                    if (isArray)
                        return new NckUInt32ArrayType(info) as T;
                    return new NckUInt32MatrixType(info) as T;
                }
                // Strings have no array or matrix form; every string info yields NckStringType.
                if (typeCode == NckTypeCode.String)
                    return new NckStringType(info) as T;
                // Unhandled codes, including Empty, give null.
                return default(T);
            }
        }
    }

    /// <summary>Represents a collection of NC types.</summary>
    /// <seealso cref="T:Sinumerik.Advanced.NckDevice"/>
    public class NckTypeCollection : KeyedCollection<NckName, NckType>
    {
        /// <summary>Represents a collection of NC types which contains no types and accepts none.</summary>
        public static NckTypeCollection Empty = new NckTypeCollection();

        /// <summary>Gets an NC type for the specified identity.</summary>
        /// <param name="identity">The key associated with the value to get.</param>
        /// <param name="type">The value of the type associated with the specified key, if the specified key is found, otherwise null or undefined.</param>
        /// <returns>true if the collection contains an type with the specified key, otherwise false.</returns>
        public bool TryGet(NckIdentity identity, out NckType type)
        {
            // Keys are resolved in this order. A name is used directly, reduced to its Value for
            // an alias. A variable name uses its FullName when that key exists, else its Value. A
            // variable address uses its name's FullName, and a token uses a non-empty
            // OriginalString. Anything else leaves the key null and returns false.
            type = null;
            NckName key = identity as NckName;
            if (key == null)
            {
                var i = identity as NckVariableName;
                if (i != null)
                    key = Contains(i.FullName) ? i.FullName : i.Value;
                else
                {
                    var j = identity as NckVariableAddress;
                    if (j != null)
                        key = j.Name.FullName;
                    else
                    {
                        var k = identity as NckToken;
                        if (k != null && !string.IsNullOrEmpty(k.OriginalString))
                            key = k.OriginalString;
                    }
                }
            }
            else
            {
                var i = key as NckVariableAlias;
                if (i != null)
                    key = i.Value;
            }
            if (key != null && Contains(key))
                type = this[key];
            // Every lookup is traced with its result, misses included.
            NckTrace.InformationFormat("NckTypeCollection.TryGet({0}) => {1}", identity, type);
            return type != null;
        }

        protected override void InsertItem(int index, NckType item)
        {
            // The shared Empty instance rejects all inserts, so it stays empty for every user.
            if (ReferenceEquals(this, Empty))
                throw new InvalidOperationException(StringTable.GetString(-305637031));
            base.InsertItem(index, item);
        }

        /// <summary>Get the key for the specified NC type.</summary>
        /// <param name="item">The specified NC type.</param>
        /// <returns>The key for the NC type.</returns>
        protected override NckName GetKeyForItem(NckType item)
        {
            // Types are keyed by Name, and KeyedCollection throws on a second item with an equal
            // name.
            Guard.AgainstNullArgument(item, nameof(item));
            return item.Name;
        }
    }
}
