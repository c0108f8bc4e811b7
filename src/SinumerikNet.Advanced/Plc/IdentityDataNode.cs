using System.Collections.Generic;
using Simatic.Advanced;

/// <summary>
/// A data node of a single type (address) that the channel reads or writes by itself, e.g. for the watchdog.
/// </summary>
internal sealed class IdentityDataNode : PlcTypeNode, IPlcItemsProvider
{
    public IdentityDataNode(PlcType type)
        : base(type)
    {
    }

    public IEnumerable<PlcValueReader> CreateReadRequests()
    {
        return PlcValueReader.CreateReaders(this.Type);
    }

    public IEnumerable<PlcValueBase> CreateWriteRequests()
    {
        return PlcValueBase.Of(this.Type, this.Value);
    }

    public void OnProcessReadResponse(IEnumerable<PlcValueReader> readers)
    {
        PlcItemBinder.Apply(this, readers);
    }

    public void OnProcessReadResponse(IEnumerable<PlcValueBase> writers)
    {
        PlcItemBinder.Apply(this, writers);
    }

    protected override PlcDataNode CreateNode(IPlcMemberInfo member)
    {
        ArgumentGuard.NotNull(member, nameof(member), false);
        return new PlcMemberNode(member);
    }
}
