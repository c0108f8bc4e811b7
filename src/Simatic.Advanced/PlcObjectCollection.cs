using System.Collections.ObjectModel;

namespace Simatic.Advanced;

/// <summary>
///     Represents a collection of objects whereby the key is the name of the object.
/// </summary>
public class PlcObjectCollection : KeyedCollection<PlcName, PlcObject>
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObjectCollection" /> class.
    /// </summary>
    public PlcObjectCollection()
    {
    }

    /// <summary>
    ///     When implemented in a derived class, extracts the key from the specified element.
    /// </summary>
    /// <param name="item">The element from which to extract the key.</param>
    /// <returns>
    ///     The key for the specified element.
    /// </returns>
    protected override PlcName GetKeyForItem(PlcObject item)
    {
        // A null item throws here, so null entries cannot be stored. The key is fixed, because
        // Name is read-only after construction.
        ArgumentGuard.NotNull(item, StringTable.GetString(-305632256), false);
        return item.Name;
    }
}
