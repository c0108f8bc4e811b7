/*
 * Keyed collection of PLC values looked up by each item's Name, with null items rejected when a
 * key is taken.
 */
namespace Simatic.Advanced;

using System.Collections.ObjectModel;
using static ArgumentGuard;

public class PlcValueCollection : KeyedCollection<PlcName, IPlcValue>
{
    protected override PlcName GetKeyForItem(IPlcValue item)
    {
        ThrowIfNull(item, nameof(item), false);
        return item.Name!;
    }
}
