using System;
using System.Collections.Generic;
using System.ComponentModel;
using Simatic.Advanced;

internal sealed class PlcMemberNode : PlcTypeMemberNode, IPlcItemsProvider, IPlcStatusProvider, ISupportInitialize
{
	public PlcMemberNode(IPlcMemberInfo info) : base(info)
	{
	}

	public void AttachChildren(IEnumerable<PlcValueReader> source)
	{
		PlcItemBinder.a(this, source);
	}

	public void AttachChildren(IEnumerable<PlcValueBase> source)
	{
		PlcItemBinder.a(this, source);
	}

	public IEnumerable<PlcValueReader> GetDaItems()
	{
		return PlcValueReader.a(base.Type);
	}

	public IEnumerable<PlcValueBase> GetLaItems()
	{
		return PlcValueBase.a(base.Type, this.Value);
	}

	protected override PlcDataNode CreateNode(IPlcMemberInfo info)
	{
		ArgumentGuard.a(info, StringTable.GetString(-305634004), false);
		return new PlcMemberNode(info);
	}
}
