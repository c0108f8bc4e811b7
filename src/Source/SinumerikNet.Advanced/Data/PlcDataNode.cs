/*
 * A node in a tree of PLC data, with a parent link and child, source and status collections that
 * are created on first use. The Parent setter and PlcDataNodeCollection keep each other in step:
 * setting Parent adds the node to the new parent's Nodes and removes it from the old one's, and
 * adding to or removing from an owned collection sets Parent back. The Contains checks on both
 * sides stop this round trip from recursing. Descendants walks the tree depth first, yielding each
 * node before its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Simatic.Advanced
{
    public abstract class PlcDataNode : IPlcStatusProvider, ISupportInitialize
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDataNodeCollection nodes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDataNode parent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcDataNodeSourceCollection sources;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcStatus status;

        public virtual bool CanRead => true;

        public virtual bool CanWrite => true;

        /// <summary>
        /// Reads the field directly, so asking does not allocate a collection.
        /// </summary>
        public bool HasNodes => nodes != null && nodes.Count != 0;

        public bool HasSources => sources != null && sources.Count != 0;

        public bool HasStatus => status != null;

        /// <summary>
        /// Created on first use with this node as owner, so children added here get their Parent
        /// set to this node.
        /// </summary>
        public PlcDataNodeCollection Nodes
        {
            get
            {
                if (nodes == null)
                {
                    nodes = new PlcDataNodeCollection(this);
                }
                return nodes;
            }
        }

        public PlcDataNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // Assigning the current parent again does nothing.
                if (parent != value)
                {
                    if (parent != null && parent.Nodes.Contains(this))
                    {
                        // The removal makes the collection set this node's Parent to null. The
                        // assignment below then overwrites that null with the new value.
                        parent.Nodes.Remove(this);
                    }
                    parent = value;
                    // Nodes is keyed by Type, so attaching a second child with the same Type to
                    // one parent makes KeyedCollection throw.
                    if (parent != null && !parent.Nodes.Contains(this))
                    {
                        parent.Nodes.Add(this);
                    }
                }
            }
        }

        public PlcDataNodeSourceCollection Sources
        {
            get
            {
                if (sources == null)
                {
                    sources = new PlcDataNodeSourceCollection();
                }
                return sources;
            }
        }

        public virtual PlcStatus Status
        {
            get
            {
                if (status == null)
                {
                    status = new PlcStatus();
                }
                return status;
            }
        }

        public abstract PlcType Type { get; }

        public abstract object Value { get; set; }

        protected PlcDataNode() { }

        public virtual void BeginInit() { }

        public virtual void EndInit() { }

        /// <summary>
        /// Yields this node first, then each child's subtree in collection order. The HasNodes
        /// check avoids creating an empty Nodes collection on leaf nodes.
        /// </summary>
        internal IEnumerable<PlcDataNode> Descendants()
        {
            yield return this;
            if (HasNodes)
            {
                foreach (var current in Nodes)
                {
                    foreach (var descendant in current.Descendants())
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
