/*
 * Keeps PlcType definitions keyed by their name and looks them up by identity. A shared Empty
 * instance refuses insertions, and each lookup is traced.
 */
using System;
using System.Collections.ObjectModel;

#nullable enable

namespace Simatic.Advanced
{
    public class PlcTypeCollection : KeyedCollection<PlcName, PlcType>
    {
        public static PlcTypeCollection Empty = new PlcTypeCollection();

        public bool TryGet(PlcIdentity identity, out PlcType type)
        {
            type = null;
            // Only identities that are PlcName instances can match; any other identity yields
            // false.
            var name = identity as PlcName;

            if (name != null && Contains(name))
            {
                type = this[name];
            }

            PlcTrace.WriteInformationFormat("PlcTypeCollection.TryGet(identity: {0}): {1}", identity, type);
            return type != null;
        }

        protected override void InsertItem(int index, PlcType item)
        {
            // The check compares references, so only the shared Empty instance rejects items.
            if (this == Empty)
                throw new InvalidOperationException(".Empty type collection cannot be modified");

            base.InsertItem(index, item);
        }

        protected override PlcName GetKeyForItem(PlcType item)
        {
            // KeyedCollection uses this name as the key, so adding a second type with the same
            // name throws.
            ArgumentGuard.NotNull(item, "item");
            return item.Name;
        }
    }
}
