/*
 * Binds one member of a PLC object to read and write traffic: read requests are built from the
 * member's Type, read responses are applied back onto this node through PlcItemBinder, and write
 * requests pair the Type with the current Value.
 */
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// This class is not intended to be used directly from your code.
/// </summary>
internal sealed class PlcMemberDataNode : Simatic.Advanced.PlcObjectMemberNode, IPlcItemsProvider, Simatic.Advanced.IPlcStatusProvider, ISupportInitialize
{
	public PlcMemberDataNode(Simatic.Advanced.PlcObject plcObject, Simatic.Advanced.PlcMember member)
		: base(plcObject, member)
	{
	}

	public void OnProcessReadResponse(IEnumerable<PlcValueReader> items)
	{
		PlcItemBinder.Apply(this, items);
	}

	public void OnProcessReadResponse(IEnumerable<PlcValueBase> items)
	{
		PlcItemBinder.Apply(this, items);
	}

	public IEnumerable<PlcValueReader> CreateReadRequests()
	{
		return PlcValueReader.CreateReaders(Type);
	}

	public IEnumerable<PlcValueBase> CreateWriteRequests()
	{
		return PlcValueBase.Of(Type, Value);
	}

	/// <summary>
	/// Overrides the base factory so created nodes are also PlcMemberDataNode instances; both
	/// arguments are null-checked before construction.
	/// </summary>
	protected override Simatic.Advanced.PlcDataNode CreateNode(Simatic.Advanced.PlcObject plcObject, Simatic.Advanced.PlcMember member)
	{
		ArgumentGuard.NotNull(plcObject, StringTable.GetString(-305632514), false);
		ArgumentGuard.NotNull(member, StringTable.GetString(-305634004), false);
		return new PlcMemberDataNode(plcObject, member);
	}
}
