using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Sinumerik.Advanced;

/// <summary>
/// Provides a dictionary of <see cref="INckSymbol" />s, accessible by
/// the symbol name.
/// </summary> 
public class NckSymbolCollection : KeyedCollection<NckName, INckSymbol>
{
    /// <summary>
    /// Initialize new <see cref="NckSymbolCollection" /> instance.
    /// </summary>
    public NckSymbolCollection()
    {
    }

    /// <summary>
    /// This member overrides <see cref="KeyedCollection{TKey, TItem}.GetKeyForItem(TItem)" />.
    /// </summary>
    /// <param name="item">
    /// The item from which to extract the key.
    /// </param>
    protected override NckName GetKeyForItem(INckSymbol item)
    {
        // The symbol's Name is the key. KeyedCollection rejects a second item with the same Name,
        // and a null item throws here.
        Guard.NotNull(item, StringTable.GetString(-305632256), false);
        return item.Name;
    }
}
