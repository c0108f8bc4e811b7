using System.Diagnostics;

namespace Simatic.Advanced;

/// <summary>
///     Represents a root <see cref="T:Simatic.Advanced.PlcObject" />
///      of the <see cref="T:Simatic.Advanced.PlcObjectNode" />.
/// </summary>
public class PlcObjectNode : PlcDataNode
{
    /// <summary>
    ///     The <see cref="T:Simatic.Advanced.PlcObject" /> instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PlcObject instance;

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObjectNode" /> class.
    /// </summary>
    /// <param name="instance">The <see cref="T:Simatic.Advanced.PlcObject" /> instance.</param>
    /// <exception cref="T:System.ArgumentNullException"><paramref name="instance" /> is <see langword="null" />.</exception>
    public PlcObjectNode(PlcObject instance)
    {
        ArgumentGuard.NotNull(instance, StringTable.GetString(-305632514), false);
        this.instance = instance;
        // This is a virtual call from the constructor, so overrides run before the derived
        // constructor body has set its own fields.
        CreateMemberNodes(this.instance);
    }

    /// <summary>
    ///     Gets the <see cref="T:Simatic.Advanced.PlcObject" /> instance.
    /// </summary>
    /// <value>
    ///     The <see cref="T:Simatic.Advanced.PlcObject" /> instance.
    /// </value>
    public PlcObject Instance => instance;

    /// <summary>
    ///     Gets the <see cref="T:Simatic.Advanced.PlcType" />.
    /// </summary>
    /// <value>
    ///     The <see cref="T:Simatic.Advanced.PlcType" />.
    /// </value>
    public override PlcType Type
    {
        get
        {
            // Type is null only after Value was assigned something other than a PlcObject.
            if (instance != null)
            {
                return instance.Type;
            }

            return null;
        }
    }

    /// <summary>
    ///     Gets or sets the value.
    /// </summary>
    /// <value>
    ///     The value.
    /// </value>
    public override object Value
    {
        get => instance;
        // Any non-PlcObject value stores null. Child nodes are not rebuilt when the instance
        // changes.
        set => instance = value as PlcObject;
    }

    /// <summary>
    ///     Create the nodes.
    /// </summary>
    /// <param name="instance">
    ///     The <see cref="T:Simatic.Advanced.PlcObject" />
    ///     instance.
    /// </param>
    protected virtual void CreateMemberNodes(PlcObject instance)
    {
        ArgumentGuard.NotNull(instance, StringTable.GetString(-305632514), false);
        PlcMemberCollection members = instance.Members;
        // An object without members leaves Nodes empty.
        if (members.Count != 0)
        {
            PlcDataNodeCollection nodes = Nodes;
            foreach (PlcMember item in members)
            {
                // Each child shares the same instance. Member nodes recurse into nested
                // structures, so the whole tree is built eagerly here.
                nodes.Add(CreateNode(instance, item));
            }
        }
    }

    /// <summary>
    ///     Create a child node.
    /// </summary>
    /// <param name="instance">
    ///     The <see cref="T:Simatic.Advanced.PlcObject" />
    ///     instance.
    /// </param>
    /// <param name="member">The <see cref="T:Simatic.Advanced.PlcMember" />.</param>
    /// <returns>
    ///     A <see cref="T:Simatic.Advanced.PlcDataNode"/> instance.
    /// </returns>
    protected virtual PlcDataNode CreateNode(PlcObject instance, PlcMember member)
    {
        ArgumentGuard.NotNull(instance, StringTable.GetString(-305632514), false);
        ArgumentGuard.NotNull(member, StringTable.GetString(-305634004), false);
        return new PlcObjectMemberNode(instance, member);
    }
}
