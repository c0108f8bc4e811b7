using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>Représente une donnée d’écran.</summary>
    public abstract class NckDataNode : INckStatusProvider, ISupportInitialize
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NckDataNodeCollection nodes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NckDataNode parent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NckDataNodeSourceCollection sources;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        NckStatus status;

        /// <summary>Construit une instance de la classe <see cref="NckDataNode"/>.</summary>
        protected NckDataNode()
        {
        }

        /// <summary>Obtient une valeur qui indique si la donnée d'écran peut être lue ou non.</summary>
        /// <remarks>La valeur retournée est true par défaut, la propriété doit être surchargée pour lui donner une autre valeur.</remarks>
        public virtual bool CanRead
        {
            get { return true; }
        }

        /// <summary>Obtient une valeur qui indique si la donnée d'écran peut être écrite ou non.</summary>
        /// <remarks>La valeur retournée est true par défaut, la propriété doit être surchargée pour lui donner une autre valeur.</remarks>
        public virtual bool CanWrite
        {
            get { return true; }
        }

        /// <summary>Gets a value that indicates whether nodes are available or not.</summary>
        /// <returns>Value that indicates whether nodes are available or not.</returns>
        public bool HasNodes
        {
            get
            {
                return (this.nodes != null && this.nodes.Count != 0);
            }
        }

        /// <summary>Gets a value that indicates whether sources are available or not.</summary>
        /// <returns>Value that indicates whether sources are available or not.</returns>
        public bool HasSources
        {
            get
            {
                return (this.sources != null && this.sources.Count != 0);
            }
        }

        /// <summary>Gets a value that indicates whether status is available or not.</summary>
        /// <returns>Value that indicates whether status is available or not.</returns>
        public bool HasStatus
        {
            get
            {
                return (this.status != null);
            }
        }

        /// <summary>Gets the child display data nodes.</summary>
        /// <returns>The child display data nodes, created on first access; you can use the <see cref="HasNodes"/> property to test if the data node has any child node.</returns>
        public NckDataNodeCollection Nodes
        {
            get
            {
                if (this.nodes == null)
                {
                    this.nodes = new NckDataNodeCollection(this);
                }
                return this.nodes;
            }
        }

        /// <summary>Gets the parent display data node.</summary>
        /// <returns>The parent data node or null if no parent data node is available</returns>
        public NckDataNode Parent
        {
            get { return this.parent; }
            set
            {
                if (this.parent != value)
                {
                    if (this.parent != null && this.parent.nodes.Contains(this))
                        this.parent.nodes.Remove(this);
                    this.parent = value;
                    if (this.parent != null && !this.parent.Nodes.Contains(this))
                        this.parent.Nodes.Add(this);
                }
            }
        }

        /// <summary>Gets the sources of display data.</summary>
        /// <returns>Sources of this display data node, created on first access; you can use the <see cref="HasSources"/> property to test if the data node has any source.</returns>
        public NckDataNodeSourceCollection Sources
        {
            get
            {
                if (this.sources == null)
                {
                    this.sources = new NckDataNodeSourceCollection();
                }
                return this.sources;
            }
        }

        /// <summary>Gets the error information about the data node.</summary>
        /// <returns>Information about sub status of a display data, created on first access; you can use the <see cref="HasStatus"/> property to test if the display data has any status.</returns>
        public virtual NckStatus Status
        {
            get
            {
                if (this.status == null)
                {
                    this.status = new NckStatus();
                }
                return this.status;
            }
        }

        #region Methods

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        internal IEnumerable<NckDataNode> Descendants()
        {
            yield return this;
            if (this.HasNodes)
            {
                foreach (var node in this.nodes)
                {
                    foreach (var descendant in node.Descendants())
                    {
                        yield return descendant;
                    }
                }
            }
        }
        #endregion

        /// <summary>When overriden in a derived class, gets the type of the data node.</summary>
        /// <returns>Type of data and identity of the display data node.</returns>
        public abstract NckType Type { get; }

        /// <summary>When overriden in a derived class, gets or sets the value of the data node.</summary>
        /// <returns>Value of this display data node or null if no value is available.</returns>
        public abstract object Value { get; set; }

    }

    /// <summary>Contains a collection of data nodes keyed by their type.</summary>
    public class NckDataNodeCollection : System.Collections.ObjectModel.KeyedCollection<NckType, NckDataNode>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly NckDataNode ownerValue;

        /// <summary>Construit une instance non initialisée de cette classe.</summary>
        public NckDataNodeCollection()
        {
        }

        /// <summary>Construit une instance partiellement initialisée de cette classe spécifiant le conteneur propriétaire.</summary>
        /// <param name="owner">Propriétaire de la collection.</param>
        public NckDataNodeCollection(NckDataNode owner) : this()
        {
            Guard.ArgumentNotNull(owner, "owner");
            this.ownerValue = owner;
        }

        /// <summary>Construit une instance initialisée de cette classe spécifiant le conteneur propriétaire et la liste de données.</summary>
        /// <param name="owner">Propriétaire de la collection.</param>
        /// <param name="items">Liste de données pour initialiser la collection.</param>
        public NckDataNodeCollection(NckDataNode owner, IEnumerable<NckDataNode> items) : this(owner)
        {
            foreach (var item in items)
            {
                this.Add(item);
            }
        }

        /// <summary>Gets the owner of the data node collection.</summary>
        public NckDataNode Owner
        {
            get { return this.ownerValue; }
        }

        /// <summary>Removes all items from the collection.</summary>
        protected override void ClearItems()
        {
            if (this.Owner != null)
            {
                foreach (var item in new List<NckDataNode>(this.Items))
                {
                    item.Parent = null;
                }
            }
            base.ClearItems();
        }

        /// <summary>Quand elle est remplacée dans une classe dérivée, extrait la clé d’un élément spécifié.</summary>
        /// <param name="item">Elément dans lequel extraire la clé.</param>
        /// <returns>La clé de l’élément spécifié.</returns>
        /// <exception cref="ArgumentNullException">Le paramètre <paramref name="item"/> est null.</exception>
        protected override NckType GetKeyForItem(NckDataNode item)
        {
            Guard.ArgumentNotNull(item, "item");
            return item.Type;
        }

        /// <summary>Insère un élément dans la collection à l’index spécifié.</summary>
        /// <param name="index">L’index de base zéro auquel insérer <paramref name="item"/>.</param>
        /// <param name="item">Objet à insérer.</param>
        protected override void InsertItem(int index, NckDataNode item)
        {
            base.InsertItem(index, item);
            if (this.Owner != null)
            {
                item.Parent = this.Owner;
            }
        }

        /// <summary>Supprime l’élément de la collection au niveau du point d’index spécifié.</summary>
        /// <param name="index">Index de base zéro de l’élément à supprimer.</param>
        protected override void RemoveItem(int index)
        {
            var item = this.Items[index];
            base.RemoveItem(index);
            if (this.Owner != null)
            {
                item.Parent = null;
            }
        }

        /// <summary>Remplace l’élément à l’index spécifié.</summary>
        /// <param name="index">Index à remplacer.</param>
        /// <param name="item">Nouvelle valeur pour l’élément spécifié par <paramref name="index"/>.</param>
        protected override void SetItem(int index, NckDataNode item)
        {
            var oldItem = this.Items[index];
            base.SetItem(index, item);
            if (this.Owner != null)
            {
                oldItem.Parent = null;
            }
            if (this.Owner != null)
            {
                item.Parent = this.Owner;
            }
        }
    }

    public class NckDataNodeSourceCollection : System.Collections.ObjectModel.Collection<object>
    {
        public NckDataNodeSourceCollection()
        {
        }

        public NckDataNodeSourceCollection(IList<object> list) : base(list)
        {
        }
    }
}
