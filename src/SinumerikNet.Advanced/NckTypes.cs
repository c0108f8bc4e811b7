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

		#endregion Methods 
	}
}
