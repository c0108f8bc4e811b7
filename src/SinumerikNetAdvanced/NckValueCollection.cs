using System.Collections.ObjectModel;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// A collection of values.
    /// </summary>
    public class NckValueCollection : KeyedCollection<NckName, INckValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NckValueCollection"/> class.
        /// </summary>
        public NckValueCollection()
        {
        }

        /// <inheritdoc/>
        protected override NckName GetKeyForItem(INckValue item)
        {
            // Items are keyed by name, so KeyedCollection rejects a second item with an equal
            // name. A null item is refused before its name is read.
            ArgumentGuard.NotNull(item, "item", false);
            return item.Name;
        }
    }
}
