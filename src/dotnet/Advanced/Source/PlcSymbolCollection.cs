namespace Simatic.Advanced
{
	using System.Collections.ObjectModel;
	/// <summary>
	/// Represents a collection of <see cref="IPlcSymbol"/> objects that can be individually accessed by key or index.
	/// </summary>
	public class PlcSymbolCollection : KeyedCollection<PlcName, IPlcSymbol>
	{
		/// <summary>
		/// Initializes a new instance of <see cref="PlcSymbolCollection"/>.
		/// </summary>
		public PlcSymbolCollection()
			: base()
		{
		}
		/// <summary>
		/// When implemented in a derived class, extracts the key from the specified element.
		/// </summary>
		/// <param name="item">The element from which to extract the key.</param>
		/// <returns>The key for the specified element.</returns>
		protected override PlcName GetKeyForItem(IPlcSymbol item)
		{
			// The symbol's name is its key, so adding a second symbol with an equal name makes
			// KeyedCollection throw. Null items are rejected.
			ArgumentGuard.ArgumentNotNull(item, StringTable.GetString(-305632256), false);
			return item.Name;
		}
	}
}
