using System;
using System.Collections.Generic;
using System.ComponentModel;
using Simatic.Advanced;

internal sealed class PlcValueNode2 : PlcObjectNode, IPlcItemsProvider, IPlcStatusProvider, ISupportInitialize
{
    public PlcValueNode2(PlcObject instance) : base(instance)
    {
    }

    public void ApplyReaders(IEnumerable<PlcValueReader> readers)
    {
        PlcItemBinder.a(this, readers);
    }

    public void ApplyReaders(IEnumerable<PlcValueBase> values)
    {
        PlcItemBinder.a(this, values);
    }

    public IEnumerable<PlcValueReader> GetReaders()
    {
        return PlcValueReader.CreateReaders(Type);
    }

    public IEnumerable<PlcValueBase> GetWriters()
    {
        return PlcValueBase.a(Type, Value);
    }

    protected override PlcDataNode CreateNode(PlcObject instance, PlcMember member)
    {
        ArgumentGuard.a(instance, nameof(instance), false);
        ArgumentGuard.a(member, nameof(member), false);

        return new PlcMemberDataNode(instance, member);
    }
}
