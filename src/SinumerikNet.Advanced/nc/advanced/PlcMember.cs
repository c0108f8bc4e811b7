using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Simatic.Advanced
{
    /// <summary>
    /// Represents a PLC structure/function block member.
    /// </summary>
    public abstract class PlcMember : IPlcMemberInfo, IPlcRelocatable<IPlcMemberInfo>, IPlcRelocatable
    {
        /// <summary>
        /// Occurs when the value of this member has been changed.
        /// </summary>
        public event ValueChangedEventHandler Changed
        {
            // The delegate is updated lock-free. Subscribers added or removed on other threads are
            // never lost.
            add
            {
                // Takes a snapshot of the current delegate list to build the combined list from.
                ValueChangedEventHandler current = this.changed;
                ValueChangedEventHandler original;
                do
                {
                    original = current;
                    ValueChangedEventHandler combined = (ValueChangedEventHandler)System.Delegate.Combine(original, value);
                    // The exchange succeeds only if the field still holds the snapshot. Otherwise
                    // the loop retries with the newer list that CompareExchange returned.
                    current = System.Threading.Interlocked.CompareExchange<ValueChangedEventHandler>(ref this.changed, combined, original);
                }
                while (current != original);
            }
            // The same compare-and-swap loop as add. Removing a handler that was never added
            // leaves the list unchanged and ends after one pass.
            remove
            {
                ValueChangedEventHandler current = this.changed;
                ValueChangedEventHandler original;
                do
                {
                    original = current;
                    ValueChangedEventHandler removed = (ValueChangedEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<ValueChangedEventHandler>(ref this.changed, removed, original);
                }
                while (current != original);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool canRead;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool canWrite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PlcName name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private object tag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PlcType type;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ValueChangedEventHandler changed;

        /// <summary>
        /// Gets or sets a value indicating whether the member is readable.
        /// </summary>
        /// <seealso cref="CanWrite"/>
        public virtual bool CanRead { get { return canRead; } set { canRead = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the member is writable.
        /// </summary>
        /// <seealso cref="CanRead"/>
        public virtual bool CanWrite { get { return canWrite; } set { canWrite = value; } }

        /// <summary>
        /// Gets the name of this member.
        /// </summary>
        /// <value>Case-insensitive member name. If this object is read from a PLC structure, this value could
        /// contain a compound name. For example, in a structure type 'AXIS', it may contain 'AXIS.MD38000[%1]'.</value>
        public PlcName Name { get { return name; } }

        /// <summary>
        /// Gets or sets the object that stores user-defined data, that contains information about the current
        /// instance, or that is a data object that is desired to be associated with the current instance.
        /// </summary>
        /// <value>An object that contains information to associate with the current instance.</value>
        public virtual object Tag { get { return tag; } set { tag = value; } }

        /// <summary>
        /// Gets the type of this member.
        /// </summary>
        /// <value>The type of this member.</value>
        public PlcType Type { get { return type; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcMember"/> class with the specified name and type.
        /// </summary>
        /// <param name="name">Name of the member.</param>
        /// <param name="type">Type of the member.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="name"/> is <c>null</c>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="type"/> is <c>null</c>.</para>
        /// </exception>
        protected PlcMember(PlcName name, PlcType type)
        {
            // Both arguments are checked before any field is set, so a failed check leaves no
            // partly built member.
            ArgumentGuard.NotNull(name, "name", false);
            ArgumentGuard.NotNull(type, "type", false);

            this.name = name;
            this.type = type;
            // New members start readable and writable. Callers restrict them afterwards through
            // the setters.
            this.canRead = true;
            this.canWrite = true;
        }

        /// <summary>
        /// Gets the current value of this member.
        /// </summary>
        /// <param name="instance">Owner of this member.</param>
        /// <returns>The current value of this member.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="instance"/> is not the owner of this member.</para>
        /// <para>-or-</para>
        /// <para>This object cannot be read.</para>
        /// </exception>
        public object GetValue(PlcObject instance)
        {
            // Only the null check happens here. Ownership and readability are enforced by
            // GetValueCore.
            ArgumentGuard.NotNull(instance, nameof(instance), false);
            return GetValueCore(instance);
        }

        /// <summary>
        /// Determines if the owner has succesfully read the member.
        /// </summary>
        /// <param name="instance">Owner of this member.</param>
        /// <returns><c>true</c> if the member has a value; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <c>null</c>.</exception>
        public bool HasValue(PlcObject instance)
        {
            ArgumentGuard.NotNull(instance, nameof(instance), false);
            return HasValueCore(instance);
        }

        #region Explicit Interface Members
        IPlcMemberInfo IPlcRelocatable<IPlcMemberInfo>.Relocate(int operandNumber)
        {
            // Every short form forwards with zeros for the missing parts, so all overloads end in
            // the three-part offset.
            return ((IPlcRelocatable<IPlcMemberInfo>)this).Relocate(operandNumber, 0);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber)
        {
            return ((IPlcRelocatable<IPlcMemberInfo>)this).Relocate(operandNumber);
        }

        IPlcMemberInfo IPlcRelocatable<IPlcMemberInfo>.Relocate(int operandNumber, int byteNumber)
        {
            return ((IPlcRelocatable<IPlcMemberInfo>)this).Relocate(operandNumber, byteNumber, 0);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber)
        {
            return ((IPlcRelocatable<IPlcMemberInfo>)this).Relocate(operandNumber, byteNumber);
        }

        IPlcMemberInfo IPlcRelocatable<IPlcMemberInfo>.Relocate(int operandNumber, int byteNumber, int bitNumber)
        {
            // The offset is applied to this member's type address. For example, (2, 0, 0) shifts
            // the operand by 2 and leaves byte and bit unchanged.
            return RelocateCore(type.Address.Offset(operandNumber, byteNumber, bitNumber));
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber, int bitNumber)
        {
            return ((IPlcRelocatable<IPlcMemberInfo>)this).Relocate(operandNumber, byteNumber, bitNumber);
        }

        IPlcMemberInfo IPlcRelocatable<IPlcMemberInfo>.Relocate(PlcAddress address)
        {
            ArgumentGuard.NotNull(address, nameof(address), false);
            // A different raw address type is rejected, so relocation cannot move a member into
            // another address kind.
            if (type.Address.RawType != address.RawType)
            {
                throw new ArgumentException(StringTable.GetString(-305634167));
            }
            return RelocateCore(address);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(PlcAddress address)
        {
            return ((IPlcRelocatable<IPlcMemberInfo>)this).Relocate(address);
        }
        #endregion

        /// <summary>
        /// Sets the current value of this member.
        /// </summary>
        /// <param name="instance">Owner of this member.</param>
        /// <param name="value">Value to be changed.</param>
        /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="instance"/> is not the owner of this member.</para>
        /// <para>-or-</para>
        /// <para>This object cannot be written.</para>
        /// </exception>
        public void SetValue(PlcObject instance, object value)
        {
            ArgumentGuard.NotNull(instance, nameof(instance), false);

            // The old value is fetched only when the member is readable and the owner holds a
            // value, so write-only or unread members never trigger a read.
            var hasOldValue = CanRead && HasValueCore(instance);
            var oldValue = hasOldValue ? GetValueCore(instance) : null;
            // An equal value is skipped. Without a known old value the write always happens.
            // object.Equals on boxed values also compares types, so a boxed int 5 and a boxed long
            // 5 count as different and cause a write. Arrays compare by reference.
            if (!hasOldValue || !object.Equals(oldValue, value))
            {
                // The value is stored before either event is raised, so handlers see the new
                // state. If the write throws, no event is raised.
                SetValueCore(instance, value);
                // Member subscribers are notified before the owning instance raises its own
                // member-changed notification.
                OnChanged(new ValueChangedEventArgs(oldValue, value));
                instance.RaiseMemberChanged(this, oldValue, value);
            }
        }

        /// <summary>
        /// Gets the current value of this member.
        /// </summary>
        /// <param name="instance">Owner of this member.</param>
        /// <returns>The current value of this member.</returns>
        /// <exception cref="ArgumentException"><paramref name="instance"/> is not the owner of this member.</exception>
        /// <exception cref="InvalidOperationException">This object cannot be read.</exception>
        protected abstract object GetValueCore(PlcObject instance);

        /// <summary>
        /// Determines if the owner has succesfully read the member.
        /// </summary>
        /// <param name="instance">Owner of this member.</param>
        /// <returns><c>true</c> if the member has a value; otherwise, <c>false</c>.</returns>
        protected abstract bool HasValueCore(PlcObject instance);

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnChanged(ValueChangedEventArgs e)
        {
            // The handler list is copied to a local first, so a concurrent removal of the last
            // handler between the check and the call cannot cause a NullReferenceException.
            var @event = this.changed;
            if (@event != null)
            {
                @event(this, e);
            }
        }

        /// <summary>
        /// Constructs a new member bound to the specified absolute address.
        /// </summary>
        /// <param name="identity">Absolute address of the new member.</param>
        /// <returns>The constructed new member.</returns>
        public abstract IPlcMemberInfo MakeAbsoluteMember(PlcIdentity identity);

        /// <summary>
        /// Creates a new instance of the object with the type address, but uses the specified new address for
        /// its <see cref="Type"/> property.
        /// </summary>
        /// <param name="address">Address to be assigned to the object type.</param>
        /// <returns>A new instance of the class with the type address, but uses the specified new address for
        /// its <see cref="Type"/> property.</returns>
        protected abstract PlcMember RelocateCore(PlcAddress address);

        /// <summary>
        /// Sets the current value of this member.
        /// </summary>
        /// <param name="instance">Owner of this member.</param>
        /// <param name="value">Value to be changed.</param>
        /// <exception cref="ArgumentException"><paramref name="instance"/> is not the owner of this member.</exception>
        /// <exception cref="InvalidOperationException">This object cannot be written.</exception>
        protected abstract void SetValueCore(PlcObject instance, object value);
    }
}
