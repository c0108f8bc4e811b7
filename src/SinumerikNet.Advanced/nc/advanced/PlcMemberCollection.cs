using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Simatic.Advanced
{ 
    /// <summary>
    /// Contains a collection of <see cref="PlcMember"/> type.
    /// </summary>
    public class PlcMemberCollection : KeyedCollection<PlcName, PlcMember>
    {
        /// <summary>
        /// constructs a new instance of the <see cref="PlcMemberCollection"/> class.
        /// </summary>
        public PlcMemberCollection() : base()
        {
        }

        /// <summary>
        /// constructs a new instance of the <see cref="PlcMemberCollection"/> class with the specified items in it.
        /// </summary>
        /// <param name="items">The items to add to the <see cref="PlcMemberCollection"/>.</param>
        public PlcMemberCollection(IEnumerable<PlcMember> items)
        {
            // items must not be null. A duplicate name throws during the loop and leaves the
            // members added before it in the collection.
            foreach (var item in items)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Adds the specified <see cref="IPlcValue"/> type to the <see cref="PlcMemberCollection"/>.
        /// </summary>
        /// <param name="name">Name of the new member.</param>
        /// <param name="value">Value expression refers.</param>
        /// <returns>A new <see cref="PlcValueMember"/> instance.</returns>
        public PlcValueMember Add(string name, IPlcValue value)
        {
            // The member is created before the add, so a name that is already present throws after
            // construction and the new member is discarded.
            var member = new PlcValueMember(name, value);
            Add(member);
            return member;
        }

        /// <summary>
        /// Extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns><paramref name="item"/>'s Name property.</returns>
        protected override PlcName GetKeyForItem(PlcMember item)
        {
            // Keys use PlcName equality, which ignores case, so "Axis" and "AXIS" collide as
            // duplicates.
            ArgumentGuard.NotNull(item, nameof(item), false);
            return item.Name;
        }
    }
}
