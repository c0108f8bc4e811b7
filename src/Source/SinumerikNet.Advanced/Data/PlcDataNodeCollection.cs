/*
 * Holds a node's children keyed by each child's Type, so one collection can hold at most one node
 * per type. When the collection has an owner, its hooks point each item's Parent at that owner on
 * insert and replace, and clear it on remove and clear. Without an owner it is a plain keyed list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Simatic.Advanced
{
    public class PlcDataNodeCollection : KeyedCollection<PlcType, PlcDataNode>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDataNode owner;

        public PlcDataNodeCollection() { }

        public PlcDataNodeCollection(PlcDataNode owner) : this()
        {
            ArgumentGuard.NotNull(owner, StringTable.GetString(-305631987), false);
            this.owner = owner;
        }

        public PlcDataNodeCollection(PlcDataNode owner, IEnumerable<PlcDataNode> items) : this(owner)
        {
            foreach (PlcDataNode other in items)
            {
                Add(other);
            }
        }

        public PlcDataNode Owner => owner;

        protected override void ClearItems()
        {
            if (owner != null)
            {
                // When this is the owner's Nodes, each Parent = null removes that item from this
                // list. Walking from the end keeps the remaining indices valid while that happens.
                for (int i = Count - 1; i >= 0; i--)
                {
                    Items[i].Parent = null;
                }
            }
            base.ClearItems();
        }

        protected override PlcType GetKeyForItem(PlcDataNode item)
        {
            ArgumentGuard.NotNull(item, StringTable.GetString(-305632256), false);
            return item.Type;
        }

        protected override void InsertItem(int index, PlcDataNode item)
        {
            // The item is inserted before Parent is set, so the Parent setter finds it already
            // present and does not add it a second time.
            base.InsertItem(index, item);
            if (owner != null)
            {
                item.Parent = owner;
            }
        }

        protected override void RemoveItem(int index)
        {
            // Captured before the removal, because the slot no longer holds this node afterwards.
            var dataNode = Items[index];
            base.RemoveItem(index);
            if (owner != null)
            {
                dataNode.Parent = null;
            }
        }

        protected override void SetItem(int index, PlcDataNode item)
        {
            var oldNode = Items[index];
            base.SetItem(index, item);
            if (owner != null)
            {
                // Replacing a node with itself keeps it attached.
                if (oldNode != item)
                {
                    oldNode.Parent = null;
                }
                item.Parent = owner;
            }
        }
    }
}
