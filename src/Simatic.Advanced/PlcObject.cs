using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Simatic.Advanced;

/// <summary>
///     Implements an embedded pseudo STEP 7 Structure object.
/// </summary>
public class PlcObject : IPlcSymbol, IPlcEntity, IPlcRelocatable<PlcObject>, IPlcRelocatable, INotifyPropertyChanged,
    IDynamicMetaObjectProvider
{
    /// <summary>
    /// Shared by every instance and keyed by the derived type, so each subclass is reflected at
    /// most once to build its entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<Type, IEnumerable<PlcMember>> memberCache =
        new Dictionary<Type, IEnumerable<PlcMember>>();


    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string description;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PlcMemberCollection members;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PlcName name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object tag;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PlcObjectType objectType;

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObject" /> class.
    /// </summary>
    public PlcObject()
    {
        // A plain PlcObject gets an empty collection here, because GetMembers yields nothing for
        // PlcObject itself. The type is then laid out from the reflected members, and the name
        // comes from that type.
        members = new PlcMemberCollection(GetMembers(GetType()));
        objectType = PlcObjectType.Of(PlcTypeLayout.Default, members.Cast<IPlcMemberInfo>());
        name = objectType.Name;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObject" /> class.
    /// </summary>
    /// <param name="identity">The underlying address or symbol of the <see cref="T:Simatic.Advanced.PlcObject" /> base type.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///     <paramref name="identity" /> is <see langword="null" />.
    /// </exception>
    public PlcObject(PlcIdentity identity)
    {
        ArgumentGuard.NotNull(identity, StringTable.GetString(-305632145), false);
        members = new PlcMemberCollection(GetMembers(GetType()));
        objectType = PlcObjectType.Of(identity, PlcTypeLayout.Default, members.Cast<IPlcMemberInfo>());
        name = objectType.Name;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObject" /> class.
    /// </summary>
    /// <param name="type">The <see cref="T:Simatic.Advanced.PlcObject" /> type.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///     <paramref name="type" /> is <see langword="null" />.
    /// </exception>
    public PlcObject(PlcObjectType type)
    {
        // The null check comes first because a null type would otherwise fail at the later
        // objectType.Name with a less useful exception.
        ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
        // Reflected members are added before the type's members. A [PlcMember] field or property
        // therefore wins over a type member of the same name, and its value is not overwritten.
        members = new PlcMemberCollection(GetMembers(GetType()));
        objectType = type;
        name = objectType.Name;
        foreach (IPlcMemberInfo memberInfo in objectType.Members)
        {
            PlcMemberAdapter member = new PlcMemberAdapter(memberInfo);
            if (!members.Contains(member.Name))
            {
                members.Add(member);
                // Initial value rule: a nested structure gets a fresh entity of its own type, a
                // value member gets its declared initial value, and anything else gets the type
                // default.
                PlcObjectInfo objectInfo = memberInfo as PlcObjectInfo;
                IPlcValueInfo valueInfo = memberInfo as IPlcValueInfo;
                if (objectInfo != null)
                {
                    member.SetValue(this, memberInfo.Type.CreateEntity());
                }
                else if (valueInfo != null)
                {
                    member.SetValue(this, valueInfo.InitialValue);
                }
                else
                {
                    member.SetValue(this, memberInfo.Type.DefaultValue);
                }
            }
        }
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObject" /> class.
    /// </summary>
    /// <param name="identity">The underlying address or symbol of the <see cref="T:Simatic.Advanced.PlcObject" /> base type.</param>
    /// <param name="name">The name.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///     <para><paramref name="identity" /> is <see langword="null" />.</para><para>- or -</para><para><paramref name="name" />
    ///     is
    ///     <see langword="null" />.</para>
    /// </exception>
    public PlcObject(PlcIdentity identity, PlcName name)
        : this(identity)
    {
        // this(identity) has already run at this point. The identity is checked and the name set
        // to the type name before it is replaced here, so a null name throws only after that base
        // construction.
        ArgumentGuard.NotNull(name, StringTable.GetString(-305634116), false);
        this.name = name;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:Simatic.Advanced.PlcObject" /> class.
    /// </summary>
    /// <param name="type">The <see cref="T:Simatic.Advanced.PlcObject" /> type.</param>
    /// <param name="name">The name.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///     <paramref name="type" /> is <see langword="null" />. -or- <paramref name="name" /> is
    ///     <see langword="null" />.
    /// </exception>
    public PlcObject(PlcObjectType type, PlcName name)
        : this(type)
    {
        // this(type) has already filled the members by this point, so the name check happens after
        // they are built.
        ArgumentGuard.NotNull(name, StringTable.GetString(-305634116), false);
        this.name = name;
    }

    /// <summary>
    ///     Occurs when the value of a child member has been changed.
    /// </summary>
    public event PlcMemberChangedEventHandler MemberChanged;

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;

    /// <inheritdoc />
    public virtual string Description
    {
        get => description;
        set => description = value;
    }

    /// <summary>
    ///     Gets the members of the <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </summary>
    /// <value>
    ///     The members of the <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </value>
    public PlcMemberCollection Members => members;

    /// <summary>
    ///     Gets the name of the <see cref="T:Simatic.Advanced.PlcObject" /> instance.
    /// </summary>
    /// <value>
    ///     The <see cref="T:Simatic.Advanced.PlcName" />.
    /// </value>
    public PlcName Name => name;

    /// <inheritdoc />
    public virtual object Tag
    {
        get => tag;
        set => tag = value;
    }

    /// <inheritdoc />
    public PlcType Type => objectType;

    /// <summary>
    ///     Gets or sets the newly assigned value to the <see cref="T:Simatic.Advanced.PlcObject" /> member specified by the
    ///     <see cref="T:Simatic.Advanced.PlcMember" />.
    /// </summary>
    /// <param name="member">The <see cref="T:Simatic.Advanced.PlcMember" />.</param>
    /// <returns>
    ///     The value of the member.
    /// </returns>
    /// <exception cref="T:System.ArgumentException">
    ///     <paramref name="member" /> is not a member of the <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </exception>
    public object this[PlcMember member]
    {
        get
        {
            // Only members held in this object's own collection are accepted. A member taken from
            // another object throws an ArgumentException with no message.
            if (members.Contains(member))
            {
                return member.GetValue(this);
            }

            throw new ArgumentException();
        }
        set
        {
            if (members.Contains(member))
            {
                member.SetValue(this, value);
            }
            else
            {
                throw new ArgumentException();
            }
        }
    }

    /// <summary>
    ///     Gets or sets the newly assigned value to the <see cref="T:Simatic.Advanced.PlcObject" /> member specified by name.
    /// </summary>
    /// <param name="name">A string containing the name of the member whose value is to be gotten or set.</param>
    /// <returns>
    ///     The value of the member.
    /// </returns>
    /// <remarks>
    ///     This property does not support member paths for nested structures. Use the
    ///     <see
    ///         cref="P:Simatic.Advanced.PlcObject.Item(System.String[])" />
    ///     property instead.
    /// </remarks>
    public object this[string name]
    {
        get
        {
            if (members.Contains((PlcName)name))
            {
                return members[(PlcName)name].GetValue(this);
            }

            throw new ArgumentException();
        }
        set
        {
            if (members.Contains((PlcName)name))
            {
                members[(PlcName)name].SetValue(this, value);
            }
            else
            {
                throw new ArgumentException();
            }
        }
    }

    /// <summary>
    ///     Gets or sets the newly assigned value of the members specified by a member path.
    /// </summary>
    /// <param name="names">A string array containing the sequence of members to be evaluated.</param>
    /// <returns>
    ///     The value of the member.
    /// </returns>
    /// <remarks>
    ///     A member path is absolute and always begins on a first-level member of the
    ///     <see
    ///         cref="T:Simatic.Advanced.PlcObject" />
    ///     instance. The precedence between two names is expressed with the period (.) character.
    /// </remarks>
    /// <example>
    ///     a.b.c will evaluate the c member which belongs to the b member which is part of the a member...
    /// </example>
    public object this[params string[] names]
    {
        get
        {
            // Each step after the first descends into the value of the previous member. A step
            // whose predecessor value is not a PlcObject, including null, throws an
            // ArgumentException. Example: { "a", "b", "c" } resolves a on this, b on a's value and
            // c on b's value, then reads c from b's object.
            PlcObject current = this;
            PlcMember member = null;
            string[] array = names;
            foreach (string memberName in array)
            {
                if (member != null)
                {
                    current = member.GetValue(current) as PlcObject;
                }

                if (current == null)
                {
                    throw new ArgumentException();
                }

                if (current.members.Contains((PlcName)memberName))
                {
                    member = current.members[(PlcName)memberName];
                    continue;
                }

                throw new ArgumentException();
            }

            return member.GetValue(current);
        }
        set
        {
            // The walk is the same as in the getter.
            PlcObject current = this;
            PlcMember member = null;
            string[] array = names;
            foreach (string memberName in array)
            {
                if (member != null)
                {
                    current = member.GetValue(current) as PlcObject;
                }

                if (current == null)
                {
                    throw new ArgumentException();
                }

                if (current.members.Contains((PlcName)memberName))
                {
                    member = current.members[(PlcName)memberName];
                    continue;
                }

                throw new ArgumentException();
            }

            // Only the last member is written. Intermediate objects are read and not replaced, so
            // the write lands in the existing nested object.
            member.SetValue(current, value);
        }
    }

    /// <summary>
    /// Dynamic member access (obj.x) is routed to the name indexer, so it follows that indexer's
    /// rules, including its ArgumentException for unknown names.
    /// </summary>
    DynamicMetaObject IDynamicMetaObjectProvider.GetMetaObject(Expression parameter)
    {
        return new PlcDynamicMetaObject(parameter, this);
    }

    /// <summary>
    ///     Returns a hard link relocated <see cref="T:Simatic.Advanced.PlcObject" /> from the current instance.
    /// </summary>
    /// <param name="operandNumber">The supplied operand address number.</param>
    /// <returns>
    ///     A new <see cref="T:Simatic.Advanced.PlcObject" /> instance that corresponds to the <paramref name="operandNumber" />
    ///     parameter specified.
    /// </returns>
    public PlcObject Relocate(int operandNumber)
    {
        // Missing byte and bit numbers default to 0: Relocate(5) is the same as Relocate(5, 0, 0).
        return Relocate(operandNumber, 0);
    }

    IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber)
    {
        return Relocate(operandNumber);
    }

    /// <summary>
    ///     Returns a hard link relocated <see cref="T:Simatic.Advanced.PlcObject" /> from the current instance.
    /// </summary>
    /// <param name="operandNumber">The supplied operand address number.</param>
    /// <param name="byteNumber">The supplied byte address number.</param>
    /// <returns>
    ///     A new <see cref="T:Simatic.Advanced.PlcObject" /> instance that corresponds to the <paramref name="byteNumber" />
    ///     parameter specified.
    /// </returns>
    public PlcObject Relocate(int operandNumber, int byteNumber)
    {
        return Relocate(operandNumber, byteNumber, 0);
    }

    IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber)
    {
        return Relocate(operandNumber, byteNumber);
    }

    /// <summary>
    ///     Returns a hard link relocated <see cref="T:Simatic.Advanced.PlcObject" /> from the current instance.
    /// </summary>
    /// <param name="operandNumber">The supplied operand address number.</param>
    /// <param name="byteNumber">The supplied byte address number.</param>
    /// <param name="bitNumber">The supplied bit address number.</param>
    /// <returns>
    ///     A new <see cref="T:Simatic.Advanced.PlcObject" /> instance that corresponds to the <paramref name="bitNumber" />
    ///     parameter specified.
    /// </returns>
    public PlcObject Relocate(int operandNumber, int byteNumber, int bitNumber)
    {
        // Only the type is relocated. The result is a new object built by RelocateCore, and this
        // instance is left unchanged.
        return RelocateCore(objectType.Relocate(operandNumber, byteNumber, bitNumber));
    }

    IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber, int bitNumber)
    {
        return Relocate(operandNumber, byteNumber, bitNumber);
    }

    /// <summary>
    ///     Returns a hard link relocated <see cref="T:Simatic.Advanced.PlcObject" /> from the current instance.
    /// </summary>
    /// <param name="address">The supplied <see cref="T:Simatic.Advanced.PlcAddress" />.</param>
    /// <returns>
    ///     A new <see cref="T:Simatic.Advanced.PlcObject" /> instance that corresponds to the
    ///     <paramref name="address" />
    ///     parameter specified.
    /// </returns>
    public PlcObject Relocate(PlcAddress address)
    {
        // Only this overload checks its argument before delegating to the type.
        ArgumentGuard.NotNull(address, StringTable.GetString(-305630954), false);
        return RelocateCore(objectType.Relocate(address));
    }

    IPlcRelocatable IPlcRelocatable.Relocate(PlcAddress address)
    {
        return Relocate(address);
    }

    /// <summary>
    ///     Returns a string that represents the current <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </summary>
    /// <returns>
    ///     A <see cref="T:System.String" /> that represents the current <see cref="T:Simatic.Advanced.PlcObject" />.
    /// </returns>
    public override string ToString()
    {
        // There are three forms. The name equals both the type name and the identity; the name
        // equals the type name but the identity differs; or the object has its own name, which is
        // shown with the type.
        if (objectType.Name == name)
        {
            if (objectType.Identity == (PlcIdentity)name)
            {
                return name.Value;
            }

            return string.Format(StringTable.GetString(-305631340), objectType.Identity, name);
        }

        return string.Format(StringTable.GetString(-305631260), objectType.ToString(), name);
    }

    internal static IEnumerable<PlcMember> GetMembers<T>() where T : PlcObject
    {
        return GetMembers(typeof(T));
    }

    internal static IEnumerable<PlcMember> GetMembers(Type type)
    {
        // GetMembers is an iterator, so this check and the cache lookup run only when the result
        // is enumerated, not when it is called.
        ArgumentGuard.NotNull(type, StringTable.GetString(-305632620), false);
        // Only strict subclasses have reflected members. PlcObject itself and unrelated types
        // yield an empty sequence.
        if (!type.IsSubclassOf(typeof(PlcObject)) || type == typeof(PlcObject))
        {
            yield break;
        }

        IEnumerable<PlcMember> typeMembers = null;
        if (memberCache.ContainsKey(type))
        {
            typeMembers = memberCache[type];
        }
        else
        {
            // The cached value is the deferred ReflectMembers iterator. Each enumeration reflects
            // again and yields new member objects.
            typeMembers = ReflectMembers(type);
            memberCache.Add(type, typeMembers);
        }

        foreach (PlcMember member in typeMembers)
        {
            yield return member;
        }
    }

    internal void RaiseMemberChanged(PlcMember member, object oldValue, object newValue)
    {
        OnMemberChanged(new PlcMemberChangedEventArgs(member, oldValue, newValue));
    }

    internal void RaisePropertyChanged(string propertyName)
    {
        OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    ///     Raises the <see cref="E:MemberChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:Simatic.Advanced.PlcMemberChangedEventArgs" /> that contains the event data.</param>
    protected virtual void OnMemberChanged(PlcMemberChangedEventArgs e)
    {
        MemberChanged?.Invoke(this, e);
    }

    /// <summary>
    ///     Raises the <see cref="E:PropertyChanged" />
    ///     event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.ComponentModel.PropertyChangedEventArgs" /> that contains the event data.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    ///     Returns a hard link relocated <see cref="T:Simatic.Advanced.PlcObject" /> from the current instance.
    /// </summary>
    /// <param name="type">The new <see cref="T:Simatic.Advanced.PlcObject" /> type.</param>
    /// <returns>
    ///     A new <see cref="T:Simatic.Advanced.PlcObject" /> instance with the relocated address.
    /// </returns>
    protected virtual PlcObject RelocateCore(PlcType type)
    {
        // The base returns a plain PlcObject whose members all come from the relocated type.
        // Because the one-argument constructor is used, a name passed to a name-taking constructor
        // is not carried over. Derived types override this to return their own type.
        return new PlcObject((PlcObjectType)type);
    }

    private static IEnumerable<PlcMember> ReflectMembers(Type type)
    {
        if (type == typeof(PlcObject))
        {
            yield break;
        }

        // NonPublic lets private attributed fields and properties take part. Instance excludes
        // static members. Private members declared on an intermediate base class are not returned
        // by Type.GetMembers.
        const BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public |
                                         BindingFlags.NonPublic | BindingFlags.GetField |
                                         BindingFlags.SetField | BindingFlags.GetProperty |
                                         BindingFlags.SetProperty;
        MemberInfo[] memberInfos = type.GetMembers(bindingAttr);
        foreach (MemberInfo memberInfo in memberInfos)
        {
            // Members declared on PlcObject itself are never treated as PLC members, even if
            // attributed.
            if (memberInfo.DeclaringType == typeof(PlcObject) ||
                !AttributeExtensions.IsAttributeDefined<PlcMemberAttribute>(memberInfo))
            {
                continue;
            }

            PlcType memberType = GetMemberType(memberInfo);
            // Attributed methods, events and nested types are neither property nor field and are
            // skipped.
            if (memberInfo is PropertyInfo)
            {
                yield return new PlcPropertyMember((PlcName)memberInfo.Name, memberType, (PropertyInfo)memberInfo);
            }
            else if (memberInfo is FieldInfo)
            {
                yield return new FieldMember((PlcName)memberInfo.Name, memberType, (FieldInfo)memberInfo);
            }
        }
    }

    private static PlcType GetMemberType(MemberInfo member)
    {
        PlcMemberAttribute attribute = AttributeExtensions.GetAttribute<PlcMemberAttribute>(member);
        Type valueType = null;
        if (member is FieldInfo)
        {
            valueType = ((FieldInfo)member).FieldType;
        }
        else if (member is PropertyInfo)
        {
            valueType = ((PropertyInfo)member).PropertyType;
        }

        // Arrays and strings take their size from the attribute's Length. All other types are
        // sized from their CLR type alone.
        if (valueType.IsArray || valueType == typeof(string))
        {
            return PlcType.Of(valueType, (PlcIdentity)attribute.Address, attribute.Length);
        }

        return PlcType.Of(valueType, (PlcIdentity)attribute.Address);
    }

    private sealed class PlcDynamicMetaObject : DynamicMetaObject
    {
        public PlcDynamicMetaObject(Expression expression, PlcObject value)
            : base(expression, BindingRestrictions.Empty, value)
        {
        }

        public override DynamicMetaObject BindGetMember(GetMemberBinder binder)
        {
            // The indexer is looked up by its object return type and single string parameter. The
            // type restriction lets the binding be reused for every target of the same runtime
            // type.
            UnaryExpression expression = Expression.Convert(base.Expression, base.LimitType);
            PropertyInfo property = typeof(PlcObject).GetProperty(StringTable.GetString(-305633852), typeof(object), new Type[1] { typeof(string) });
            IndexExpression expression2 = Expression.Property(expression, property, Expression.Constant(binder.Name));
            BindingRestrictions restrictions = BindingRestrictions.GetTypeRestriction(base.Expression, base.LimitType);
            return new DynamicMetaObject(expression2, restrictions);
        }

        public override DynamicMetaObject BindSetMember(SetMemberBinder binder, DynamicMetaObject value)
        {
            UnaryExpression expression = Expression.Convert(base.Expression, base.LimitType);
            PropertyInfo property = typeof(PlcObject).GetProperty(StringTable.GetString(-305633852), typeof(object), new Type[1] { typeof(string) });
            // The assigned value is converted to object because Expression.Assign requires it to
            // match the indexer's object type.
            BinaryExpression expression2 = Expression.Assign(Expression.Property(expression, property, Expression.Constant(binder.Name)), Expression.Convert(value.Expression, typeof(object)));
            BindingRestrictions restrictions = BindingRestrictions.GetTypeRestriction(base.Expression, base.LimitType);
            return new DynamicMetaObject(expression2, restrictions);
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            // With no bound value there are no names to offer, so the sequence is empty.
            if (!HasValue)
            {
                yield break;
            }

            PlcObject instance = Value as PlcObject;
            if (instance == null)
            {
                yield break;
            }

            foreach (PlcMember member in instance.members)
            {
                yield return member.Name.Value;
            }
        }
    }
}
