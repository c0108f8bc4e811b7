/*
 * Exposes one PLC member as a node. It builds read requests from its Type and write requests from
 * its Type and Value, and passes read responses, as readers or as values, to PlcItemBinder.Apply
 * with itself as the target. Child nodes it creates are PlcMemberNode instances as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Simatic.Advanced;

internal sealed class PlcMemberNode : PlcTypeMemberNode, IPlcItemsProvider, IPlcStatusProvider, ISupportInitialize
{
	public PlcMemberNode(IPlcMemberInfo info) : base(info)
	{
	}

	public void OnProcessReadResponse(IEnumerable<PlcValueReader> source)
	{
		PlcItemBinder.Apply(this, source);
	}

	public void OnProcessReadResponse(IEnumerable<PlcValueBase> source)
	{
		PlcItemBinder.Apply(this, source);
	}

	public IEnumerable<PlcValueReader> CreateReadRequests()
	{
		return PlcValueReader.CreateReaders(base.Type);
	}

	public IEnumerable<PlcValueBase> CreateWriteRequests()
	{
		return PlcValueBase.Of(base.Type, this.Value);
	}

	protected override PlcDataNode CreateNode(IPlcMemberInfo info)
	{
		ArgumentGuard.NotNull(info, StringTable.GetString(-305634004), false);
		return new PlcMemberNode(info);
	}
}
