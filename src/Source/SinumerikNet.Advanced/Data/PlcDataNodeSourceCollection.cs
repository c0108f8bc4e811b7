/*
 * An unkeyed list of arbitrary objects used as a node's sources. The list constructor wraps the
 * given list instead of copying it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Simatic.Advanced
{
    public class PlcDataNodeSourceCollection : Collection<object>
    {
        public PlcDataNodeSourceCollection() { }

        public PlcDataNodeSourceCollection(IList<object> list) : base(list) { }
    }
}
