using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[Preserve]
internal sealed class ReadOnlyItemList : ReadOnlyCollection<DataItemBase>
{
	public ReadOnlyItemList(IList<DataItemBase> items)
		: base(items)
	{
	}
}
