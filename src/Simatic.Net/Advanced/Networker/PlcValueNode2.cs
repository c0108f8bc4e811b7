/*
 * Connects a PLC object node to the read and write pipeline. Read requests come from
 * PlcValueReader.CreateReaders for the node's Type, and write requests come from PlcValueBase.Of
 * with its current Value. Responses in either form are passed to PlcItemBinder.Apply to update the
 * node, and child nodes are built as PlcMemberDataNode instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Simatic.Advanced;

internal sealed class PlcValueNode2 : PlcObjectNode, IPlcItemsProvider, IPlcStatusProvider, ISupportInitialize
{
    public PlcValueNode2(PlcObject instance) : base(instance)
    {
    }

    public void OnProcessReadResponse(IEnumerable<PlcValueReader> readers)
    {
        PlcItemBinder.Apply(this, readers);
    }

    public void OnProcessReadResponse(IEnumerable<PlcValueBase> values)
    {
        PlcItemBinder.Apply(this, values);
    }

    public IEnumerable<PlcValueReader> CreateReadRequests()
    {
        // For type codes that CreateReaders does not list, this sequence is empty and no read is
        // issued.
        return PlcValueReader.CreateReaders(Type);
    }

    public IEnumerable<PlcValueBase> CreateWriteRequests()
    {
        return PlcValueBase.Of(Type, Value);
    }

    protected override PlcDataNode CreateNode(PlcObject instance, PlcMember member)
    {
        ArgumentGuard.NotNull(instance, nameof(instance), false);
        ArgumentGuard.NotNull(member, nameof(member), false);

        return new PlcMemberDataNode(instance, member);
    }
}
