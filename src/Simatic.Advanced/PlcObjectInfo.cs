using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Simatic.Advanced;

/// <summary>
///     Describes an embedded pseudo STEP 7 Structure object.
/// </summary>
public class PlcObjectInfo : PlcMemberInfo
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="PlcObjectInfo"/> class.
    /// </summary>
    /// <param name="name">The <see cref="T:Simatic.Advanced.PlcName" /> to initialize the <see cref="PlcObjectInfo"/> from.</param>
    /// <param name="type">The <see cref="T:Simatic.Advanced.PlcObjectType" /> instance.</param>
    public PlcObjectInfo(PlcName name, PlcObjectType type) : base(type, name)
    {
    }

    /// <summary>
    ///     Returns an absolute <see cref="T:Simatic.Advanced.PlcMemberInfo" /> from the current <see cref="PlcObjectInfo"/> instance.
    /// </summary>
    /// <param name="identity">The supplied absolute address or symbol.</param>
    /// <returns>
    ///     A new <see cref="T:Simatic.Advanced.PlcMemberInfo" /> instance that corresponds to the
    ///     <paramref name="identity" />
    ///     parameter specified.
    /// </returns>
    public override IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity)
    {
        // The identity is checked even when it goes unused because the type is already absolute.
        ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
        // An already absolute type is returned as-is, and the identity is ignored.
        if (Type.IsAbsolute)
        {
            return this;
        }

        // Otherwise a new info with the same name is returned, and this instance keeps its
        // relative type.
        return new PlcObjectInfo(Name, (PlcObjectType)Type.MakeAbsoluteType(identity));
    }

    /// <summary>
    ///     ReComputes the <see cref="T:Simatic.Advanced.IPlcAddress" /> of the <see cref="T:Simatic.Advanced.PlcMemberInfo" />
    ///     with the supplied
    ///     <see cref="T:Simatic.Advanced.PlcType" />.
    /// </summary>
    /// <param name="type">The <see cref="T:Simatic.Advanced.PlcType" /> to base any recomputation from.</param>
    /// <returns>
    ///     A <see cref="T:Simatic.Advanced.PlcMemberInfo" /> from the <paramref name="type" /> specified.
    /// </returns>
    protected override PlcMemberInfo RelocateCore(PlcType type)
    {
        // The name is kept and the type replaced. A type that is not a PlcObjectType throws
        // InvalidCastException.
        return new PlcObjectInfo(Name, (PlcObjectType)type);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="PlcObjectInfo"/> class.
    /// </summary>
    /// <param name="name">The <see cref="T:Simatic.Advanced.PlcName" /> to initialize the <see cref="PlcObjectInfo"/> from.</param>
    /// <param name="layout">
    ///     One of the <see cref="T:Simatic.Advanced.PlcTypeLayout" />
    ///     values that determines the automatic addressing layout behavior.
    /// </param>
    /// <param name="members">The collection of <see cref="T:Simatic.Advanced.IPlcMemberInfo" /> objects to initialize from.</param>
    public PlcObjectInfo(PlcName name, PlcTypeLayout layout, IEnumerable<IPlcMemberInfo> members)
        : this(name, PlcObjectType.Of(layout, members))
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="PlcObjectInfo"/> class.
    /// </summary>
    /// <param name="name">The <see cref="T:Simatic.Advanced.PlcName" /> to initialize the <see cref="PlcObjectInfo"/> from.</param>
    /// <param name="layout">
    ///     One of the <see cref="T:Simatic.Advanced.PlcTypeLayout" />
    ///     values that determines the automatic addressing layout behavior.
    /// </param>
    /// <param name="members">The collection of <see cref="T:Simatic.Advanced.IPlcMemberInfo" /> objects to initialize from.</param>
    public PlcObjectInfo(PlcName name, PlcTypeLayout layout, params IPlcMemberInfo[] members)
        : this(name, layout, (IEnumerable<IPlcMemberInfo>)members)
    {
    }
}
