using System.Diagnostics;

namespace Simatic.Advanced;

/// <summary>
///     Represents a <see cref="P:Simatic.Advanced.PlcObjectMemberNode.Member" />
///     member of the <see cref="T:Simatic.Advanced.PlcObjectMemberNode" />.
/// </summary>
public class PlcObjectMemberNode : PlcObjectNode
{
    /// <summary>
    ///     The member of <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PlcMember member;

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObjectMemberNode" /> class.
    /// </summary>
    /// <param name="instance">The <see cref="T:Simatic.Advanced.PlcObject" /> instance.</param>
    /// <param name="member">The <see cref="T:Simatic.Advanced.PlcMember" /> to initialize the node from.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///     <paramref name="instance" /> is <see langword="null" />. -or- <paramref name="member" /> is
    ///     <see langword="null" />.
    /// </exception>
    public PlcObjectMemberNode(PlcObject instance, PlcMember member) : base(instance)
    {
        // The base constructor has already called CreateMemberNodes while member was still null.
        // The override at that point returns early, so it must not touch member.
        ArgumentGuard.NotNull(member, StringTable.GetString(-305634004), false);
        this.member = member;
        // A structure member must hold an object. If it holds no PlcObject, one is created from
        // the member type and stored back into the parent before child nodes are built for it.
        if (member.Type.TypeCode == PlcTypeCode.Object)
        {
            PlcObject @object = Value as PlcObject;
            if (@object == null)
            {
                @object = Type.CreateEntity() as PlcObject;
            }

            // If the created entity is not a PlcObject, the member value stays as it was and the
            // node has no children.
            if (@object != null)
            {
                Value = @object;
                CreateMemberNodes(@object);
            }
        }
    }

    /// <summary>
    ///     Gets an indication whether the <see cref="T:Simatic.Advanced.PlcObject" /> can be read.
    /// </summary>
    /// <value>
    ///     <see langword="true" /> if this instance can be read; otherwise, <see langword="false" />.
    /// </value>
    public override bool CanRead => member.CanRead;


    /// <summary>
    ///     Gets an indication whether the <see cref="T:Simatic.Advanced.PlcObject" /> can be written.
    /// </summary>
    /// <value>
    ///     <see langword="true" /> if this instance can be written; otherwise, <see langword="false" />.
    /// </value>
    public override bool CanWrite => member.CanWrite;

    /// <summary>
    ///     Gets the <see cref="T:Simatic.Advanced.PlcObjectMemberNode" /> of the object.
    /// </summary>
    /// <value>
    ///     The <see cref="T:Simatic.Advanced.PlcMember" /> of the <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </value>
    public PlcMember Member => member;

    /// <summary>
    ///     Gets the <see cref="T:Simatic.Advanced.PlcType" />.
    /// </summary>
    /// <value>
    ///     The <see cref="T:Simatic.Advanced.PlcType" />.
    /// </value>
    public override PlcType Type => member.Type;

    /// <summary>
    ///     Gets or sets the value.
    /// </summary>
    /// <value>
    ///     The value.
    /// </value>
    public override object Value
    {
        // The value is read from and written to the parent object on every access, not cached in
        // the node.
        get => member.GetValue(Instance);
        set => member.SetValue(Instance, value);
    }

    /// <summary>
    ///     Create the nodes.
    /// </summary>
    /// <param name="instance">
    ///     The <see cref="T:Simatic.Advanced.PlcObject" />
    ///     instance.
    /// </param>
    protected override void CreateMemberNodes(PlcObject instance)
    {
        // During base construction the argument is the parent, which equals Instance, so nothing
        // is added. Without this check the node would list the parent's members instead of the
        // nested object's.
        if (instance != Instance)
        {
            base.CreateMemberNodes(instance);
        }
    }

    /// <summary>
    ///     Create a child node.
    /// </summary>
    /// <param name="instance">
    ///     The <see cref="T:Simatic.Advanced.PlcObject" />
    ///     instance.
    /// </param>
    /// <param name="member">
    ///     The <see cref="T:Simatic.Advanced.PlcObject" />
    ///     member.
    /// </param>
    /// <returns>
    ///     A <see cref="T:Simatic.Advanced.PlcDataNode"/> instance.
    /// </returns>
    protected override PlcDataNode CreateNode(PlcObject instance, PlcMember member)
    {
        ArgumentGuard.NotNull(instance, StringTable.GetString(-305632514), false);
        ArgumentGuard.NotNull(member, StringTable.GetString(-305634004), false);
        return new PlcObjectMemberNode(instance, member);
    }
}
