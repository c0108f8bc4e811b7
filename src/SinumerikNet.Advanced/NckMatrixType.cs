namespace Sinumerik.Advanced
{
	/// <summary>
	/// Represents an NCK matrix type.
	/// </summary>
	public abstract class NckMatrixType : NckType
	{
		#region Constructors (1) 

		internal NckMatrixType(NckTypeInfo info)
			: base(info) { }

		#endregion Constructors 

		#region Methods (1) 

		// Public Methods (1) 

		/// <summary>
		/// Creates an entity of the current type.
		/// </summary>
		/// <returns>
		/// The created entity.
		/// </returns>
		public abstract override INckEntity CreateEntity();

		/// <summary>
		/// Gets the bytes that represent a matrix (or its elements as a one-dimensional array), row by row.
		/// </summary>
		/// <typeparam name="T">The framework type of the elements.</typeparam>
		/// <param name="value">A one-dimensional or two-dimensional array of <typeparamref name="T"/> with <see cref="NckType.Length"/> elements.</param>
		/// <param name="size">The byte size of an element.</param>
		/// <returns>The bytes that represent the matrix.</returns>
		/// <exception cref="System.ArgumentException"><paramref name="value"/> is not an array of <typeparamref name="T"/> with <see cref="NckType.Length"/> elements.</exception>
		protected byte[] GetMatrixData<T>(object value, int size) where T : new()
		{
			var array = value as System.Array;
			if (array == null || array.GetType().GetElementType() != typeof(T) || array.Length != this.Length)
				throw new System.ArgumentException(StringTable.GetString(-305628480), nameof(value));
			var items = new T[array.Length];
			int index = 0;
			foreach (T item in array)
				items[index++] = item;
			return this.GetData(items, size);
		}

		/// <summary>
		/// Gets the matrix represented by the specified bytes, row by row.
		/// </summary>
		/// <typeparam name="T">The framework type of the elements.</typeparam>
		/// <param name="data">The bytes that represent the matrix.</param>
		/// <param name="size">The byte size of an element.</param>
		/// <returns>A two-dimensional array, or a one-dimensional array if the rank is 1.</returns>
		protected object GetMatrixValue<T>(byte[] data, int size) where T : new()
		{
			T[] items = this.GetValue<T>(data, size);
			if (this.Rank != 2)
				return items;
			int rows = this.GetUpperBound(0);
			int columns = this.GetUpperBound(1);
			var matrix = new T[rows, columns];
			for (int i = 0; i < items.Length && i < rows * columns; i++)
				matrix[i / columns, i % columns] = items[i];
			return matrix;
		}

		#endregion Methods 
	}
}
