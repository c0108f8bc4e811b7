using System;
using System.Diagnostics;
using System.Linq;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents the base class of all PLC member info types.
    /// </summary>
    public abstract class PlcMemberInfo : IPlcMemberInfo, IPlcRelocatable<IPlcMemberInfo>, IPlcRelocatable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcName name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcType type;

        /// <summary>
        /// Gets the name of this member.
        /// </summary>
        /// <value>Case-insensitive member name. If this object is read from a PLC structure, this value could
        /// contain a compound name. For example, in a structure type 'AXIS', it may contain 'AXIS.MD38000[%1]'.</value>
        public PlcName Name { get { return name; } }

        /// <summary>
        /// Gets the type of this member.
        /// </summary>
        /// <value>The type of this member.</value>
        public PlcType Type { get { return type; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcMemberInfo"/> class with the specified name and type.
        /// </summary>
        /// <param name="type">Type of the member.</param>
        /// <param name="name">Name of the member.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="type"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <c>null</c>.</para>
        /// </exception>
        /// <exception cref="ArgumentException"><paramref name="type"/> is equal to <see cref="PlcTypeCode.Void"/>.
        /// </exception>
        protected PlcMemberInfo(PlcType type, PlcName name)
        {
            ArgumentGuard.NotNull(type, "type", false);
            ArgumentGuard.NotNull(name, "name", false);

            // Void is rejected because a member must describe an addressable value.
            if (type.TypeCode == PlcTypeCode.Void)
            {
                throw new ArgumentException(LocalizedStrings.LocalizedText9());
            }
            
            this.type = type;
            this.name = name;
        }

        /// <summary>
        /// Creates a new <see cref="IPlcMemberInfo"/> instance that will be bound to the type whose address is offset
        /// by the specified address units.
        /// </summary>
        /// <param name="operandNumber">A signed 32-bit number that represents the address units in the offset <see
        /// cref="PlcAddress"/>.</param>
        /// <returns>A new <see cref="IPlcMemberInfo"/> instance.</returns>
        public IPlcMemberInfo Relocate(int operandNumber)
        {
            // Each shorter overload forwards with zeros until it reaches the three-part form.
            return Relocate(operandNumber, 0);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber)
        {
            // The as cast yields null if RelocateCore returns an object that does not implement
            // IPlcRelocatable.
            return Relocate(operandNumber) as IPlcRelocatable;
        }

        /// <summary>
        /// Creates a new <see cref="IPlcMemberInfo"/> instance that will be bound to the type whose address is offset
        /// by the specified address units.
        /// </summary>
        /// <param name="operandNumber">A signed 32-bit number that represents the address units in the offset <see
        /// cref="PlcAddress"/>.</param>
        /// <param name="byteNumber">A signed 32-bit number that represents the byte units in the offset <see
        /// cref="PlcAddress"/>.</param>
        /// <returns>A new <see cref="IPlcMemberInfo"/> instance.</returns>
        public IPlcMemberInfo Relocate(int operandNumber, int byteNumber)
        {
            return Relocate(operandNumber, byteNumber, 0);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber)
        {
            return Relocate(operandNumber, byteNumber) as IPlcRelocatable;
        }

        /// <summary>
        /// Creates a new <see cref="PlcMemberInfo"/> instance that will be bound to the type whose address is offset
        /// by the specified address units.
        /// </summary>
        /// <param name="operandNumber">A signed 32-bit number that represents the address units in the offset <see
        /// cref="PlcAddress"/>.</param>
        /// <param name="byteNumber">A signed 32-bit number that represents the byte units in the offset <see
        /// cref="PlcAddress"/>.</param>
        /// <param name="bitNumber">A signed 32-bit number that represents the bit units in the offset <see
        /// cref="PlcAddress"/>.</param>
        /// <returns>A new <see cref="PlcMemberInfo"/> instance.</returns>
        public IPlcMemberInfo Relocate(int operandNumber, int byteNumber, int bitNumber)
        {
            // The type computes the offset address. The subclass only wraps the relocated type in
            // a new member.
            return RelocateCore(type.Relocate(operandNumber, byteNumber, bitNumber));
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber, int bitNumber)
        {
            return Relocate(operandNumber, byteNumber, bitNumber) as IPlcRelocatable;
        }

        /// <summary>
        /// Creates a new <see cref="PlcMemberInfo"/> instance with the specified address that will be bound to the
        /// type.
        /// </summary>
        /// <param name="address">A offset <see cref="PlcAddress"/> to be assigned to the type.</param>
        /// <returns>A new <see cref="PlcMemberInfo"/> instance.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="address"/> is <c>null</c>.</exception>
        public IPlcMemberInfo Relocate(PlcAddress address)
        {
            ArgumentGuard.NotNull(address, nameof(address), false);
            // Rules about which addresses are accepted belong to the type's Relocate. Only the
            // null check happens here.
            return RelocateCore(type.Relocate(address));
        }

        IPlcRelocatable IPlcRelocatable.Relocate(PlcAddress address)
        {
            return Relocate(address) as IPlcRelocatable;
        }

        /// <summary>
        /// Constructs a new member bound to the specified absolute address.
        /// </summary>
        /// <param name="identity">Absolute address of the new member.</param>
        /// <returns>The constructed new member.</returns>
        public abstract IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity);

        /// <summary>
        /// Returns a <see cref="string"/> that represents the type name of the current instance.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents the type name of the current instance.</returns>
        public override string ToString()
        {
            // When the member name equals its type's name, the type text would repeat it, so the
            // identity is shown with the name in brackets instead.
            if (Type.Name == Name)
            {
                return string.Format("{0}[{1}]", Type.Identity, Name);
            }
            else
            {
                // Otherwise shows the type text followed by the member name, separated by a space.
                return string.Format("{0} {1}", Type.ToString(), Name);
            }
        }

        /// <summary>
        /// Creates a new instance of the object with the specified type as its <see cref="Type"/> property.
        /// </summary>
        /// <param name="type">Type to be assigned to the <see cref="Type"/> property.</param>
        /// <returns>A new instance of the class that uses the specified type for its <see cref="Type"/>
        /// property.</returns>
        protected abstract PlcMemberInfo RelocateCore(PlcType type);
    }
}
