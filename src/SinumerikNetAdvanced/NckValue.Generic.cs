using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// A value in the NC.
    /// </summary>
    /// <typeparam name="T">The .NET type of the value.</typeparam>
    public abstract class NckValue<T> : INckValue<T>, ISupportInitialize
    {
        /// <summary>
        /// True only while ReadGuarded runs GetValueCore. It is reset in a finally block, so a
        /// failed read does not leave it set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isReading;

        /// <summary>
        /// Counts nested BeginInit calls. Only the EndInit that brings the count back to exactly
        /// zero applies the pending value and fires queued events.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int initDepth;

        /// <summary>
        /// While this is true, the Value setter stores into pendingValue instead of the current
        /// value, and RaiseChanged queues its arguments instead of invoking handlers.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool initializing;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isWriting;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckName nameValue;

        /// <summary>
        /// Holds the last value assigned during initialization. It means something only when
        /// valueModified is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T pendingValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckStatus statusInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object tagValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NckType typeValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T currentValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descriptionText = null;

        /// <summary>
        /// Separates an assignment of default(T) during initialization from no assignment at all.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool valueModified;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueChangedEventHandler changedHandler;

        /// <summary>
        /// Only the latest queued change survives, because each queued RaiseChanged overwrites both
        /// argument fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueChangedEventArgs changedArgs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueChangedEventHandler<T> changedHandlerGeneric;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueChangedEventArgs<T> changedArgsGeneric;

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue{T}"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        protected NckValue(NckType type)
        {
            // Checked before type.Name is read below.
            ArgumentGuard.NotNull(type, nameof(type), false);

            typeValue = type;
            nameValue = type.Name;
            // The type's default is used only when it is already a T; otherwise default(T) is
            // used. For example, a boxed ushort default leaves a uint instance at 0.
            currentValue = type.DefaultValue is T defaultValue ? defaultValue : default;
            statusInfo = new NckStatus();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue{T}"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="value">The value of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="value"/> is not a valid value for the type.
        /// </exception>
        protected NckValue(NckType type, T value)
            : this(type)
        {
            // Stored directly, so construction calls no ValidateValue and raises no Changed event.
            currentValue = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue{T}"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="name">
        /// The name of the entity. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        protected NckValue(NckType type, NckName name)
            : this(type, name, default)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckValue{T}"/> class.
        /// </summary>
        /// <param name="type">The NC type of the value.</param>
        /// <param name="name">
        /// The name of the entity. This can be an unqualified name, e.g. "R1", or a fully qualified
        /// name that includes the channel, e.g. "Channel 1/R1".
        /// </param>
        /// <param name="value">The value of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type"/> is <see langword="null"/> -or-
        /// <paramref name="name"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="value"/> is not a valid value for the type.
        /// </exception>
        protected NckValue(NckType type, NckName name, T value)
            : this(type, value)
        {
            // Runs after the chained constructors have set the name from the type, and replaces
            // that name.
            ArgumentGuard.NotNull(name, nameof(name), false);

            nameValue = name;
        }

        /// <inheritdoc cref="INckValue{T}.Changed"/>
        public event ValueChangedEventHandler<T> Changed
        {
            add
            {
                changedHandlerGeneric += value;
            }
            remove
            {
                changedHandlerGeneric -= value;
            }
        }

        /// <summary>
        /// Subscribers through the interface go into a separate handler list. Every change invokes
        /// both lists, the generic one first.
        /// </summary>
        event ValueChangedEventHandler INckValue.Changed
        {
            add
            {
                changedHandler += value;
            }
            remove
            {
                changedHandler -= value;
            }
        }

        /// <inheritdoc cref="INckEntity.Description"/>
        public string Description
        {
            get => descriptionText;
            set => descriptionText = value;
        }

        /// <inheritdoc/>
        public NckName Name => nameValue;

        /// <inheritdoc/>
        public NckStatus Status => statusInfo;

        /// <inheritdoc cref="INckValue.Tag"/>
        public virtual object Tag
        {
            get => tagValue;
            set => tagValue = value;
        }

        /// <inheritdoc/>
        public NckType Type => typeValue;

        /// <inheritdoc cref="INckValue{T}.Value"/>
        public virtual T Value
        {
            // Goes through the virtual GetInstanceValue, so derived classes decide where the
            // current value lives.
            get => GetInstanceValue();
            set
            {
                var oldValue = currentValue;
                var oldPendingValue = pendingValue;
                // The assignment is skipped only when the value equals both the current and the
                // pending value. Equals is object.Equals, so for array types a new array with the
                // same contents still counts as different.
                if (!Equals(oldValue, value) || !Equals(oldPendingValue, value))
                {
                    // During initialization nothing is validated or raised here. EndInit does both
                    // once the outermost level completes.
                    if (initializing)
                    {
                        pendingValue = value;
                        valueModified = true;
                    }
                    else
                    {
                        // Order: reject null, validate, store, then raise with the value captured
                        // before the store, so handlers receive both old and new.
                        ArgumentGuard.NotNull(value, "value", false);

                        ValidateValue(value);
                        SetInstanceValue(value);
                        RaiseChanged(oldValue, value);
                    }
                }
            }
        }

        object INckValue.Value
        {
            get
            {
                return Value;
            }
            set
            {
                // A value of another type throws InvalidCastException. Null for a value-type T
                // throws NullReferenceException from the unboxing.
                Value = (T)value;
            }
        }

        internal bool IsReading()
        {
            return isReading;
        }

        internal bool IsWriting()
        {
            return isWriting;
        }

        /// <summary>
        /// Gets a value indicating whether the instance is being initialized.
        /// </summary>
        protected bool IsInitializing => initializing;

        /// <summary>
        /// Converts an NC value to its .NET value.
        /// </summary>
        /// <param name="value">The NC value to convert, or <c>null</c>.</param>
        /// <returns>The .NET value of the NC value, or <c>null</c>.</returns>
        public static explicit operator T(NckValue<T> value)
        {
            // A null instance converts to default(T), e.g. 0 for uint, instead of throwing.
            return value == null ? default : value.Value;
        }

        /// <inheritdoc/>
        void ISupportInitialize.BeginInit()
        {
            // Runs on every call, nested ones included, and before the flag is set. On the
            // outermost call an override therefore still sees IsInitializing as false.
            BeginInitCore();

            Interlocked.Increment(ref initDepth);
            initializing = true;
        }

        /// <inheritdoc/>
        void ISupportInitialize.EndInit()
        {
            // Only the call that brings the depth to exactly zero finishes initialization. An
            // EndInit with no matching BeginInit takes the depth below zero and applies nothing.
            if (Interlocked.Decrement(ref initDepth) == 0)
            {
                try
                {
                    if (valueModified)
                    {
                        var oldValue = currentValue;
                        // A pending value equal to the current one is neither validated nor
                        // announced.
                        if (!Equals(oldValue, pendingValue))
                        {
                            ArgumentGuard.NotNull(pendingValue, "value", false);
                            ValidateValue(pendingValue);
                            SetInstanceValue(pendingValue);
                            // initializing is still true here, so this change is queued rather
                            // than raised.
                            RaiseChanged(oldValue, pendingValue);
                        }
                    }

                    // Runs while initializing is still true, so changes made by an override are
                    // queued as well.
                    EndInitCore();
                }
                finally
                {
                    // Cleared even when validation or EndInitCore throws, in which case the
                    // pending assignment is dropped.
                    valueModified = false;
                    initializing = false;
                }

                // Fires after the flag is cleared, so handlers see a finished instance. Because it
                // sits outside the finally, an exception above skips it, and queued events remain
                // until the next flush or ClearPendingEvents.
                FlushPendingChanges();
            }
        }

        /// <inheritdoc/>
        public T GetValue(INckDevice device)
        {
            ArgumentGuard.NotNull(device, nameof(device), false);
            // Each call creates a connection from the device.
            return ReadGuarded(device.CreateConnection(false));
        }

        object INckValue.GetValue(INckDevice device)
        {
            return GetValue(device);
        }

        /// <inheritdoc/>
        public T GetValue(NckDeviceConnection connection)
        {
            return ReadGuarded(connection);
        }

        object INckValue.GetValue(NckDeviceConnection connection)
        {
            return GetValue(connection);
        }

        /// <inheritdoc/>
        public virtual bool IsValidType(object value)
        {
            // Null is accepted only for reference NC types.
            if (value == null && Type.IsClass)
            {
                return true;
            }

            // Requires an exact match or a subclass of the framework type; an implemented
            // interface does not count. For a uint type, a boxed int 5 fails.
            return value.GetType() == typeValue.FrameworkType ||
                value.GetType().IsSubclassOf(Type.FrameworkType);
        }

        /// <inheritdoc/>
        public virtual bool IsValidValue(object value)
        {
            // Null is rejected here even where IsValidType accepts it.
            return value != null && IsValidType(value);
        }

        /// <inheritdoc/>
        public void SetValue(INckDevice device)
        {
            SetValue(device, Value);
        }

        /// <inheritdoc/>
        public void SetValue(INckDevice device, T value)
        {
            ArgumentGuard.NotNull(device, nameof(device), false);
            WriteGuarded(device.CreateConnection(false), value);
        }

        void INckValue.SetValue(INckDevice device, object value)
        {
            SetValue(device, (T)value);
        }

        /// <inheritdoc/>
        public void SetValue(NckDeviceConnection connection)
        {
            WriteGuarded(connection, Value);
        }

        /// <inheritdoc/>
        public void SetValue(NckDeviceConnection connection, T value)
        {
            WriteGuarded(connection, value);
        }

        void INckValue.SetValue(NckDeviceConnection connection, object value)
        {
            SetValue(connection, (T)value);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            var value = (object)Value ?? "null";
            // While the name is still the type's own name, the identity is shown, e.g. "[identity]
            // [R1] 5". A renamed instance shows the full type text instead.
            if (typeValue.Name == nameValue)
            {
                return string.Format("[{0}] [{1}] {2}", typeValue.Identity, nameValue, value);
            }
            else
            {
                return string.Format("[{0}] [{1}] {2}", typeValue.ToString(), nameValue, value);
            }
        }

        /// <inheritdoc/>
        public void ValidateValue(object value)
        {
            if (!IsValidValue(value))
            {
                throw new ArgumentException("The type of the value does not match the type of the instance.", nameof(value));
            }
        }

        internal void ClearPendingEvents()
        {
            changedArgsGeneric = null;
            changedArgs = null;
        }

        internal void FlushPendingChanges()
        {
            // Snapshot and clear before invoking, so a handler that triggers another flush cannot
            // fire the same arguments twice. Generic handlers run before non-generic ones.
            var eGeneric = changedArgsGeneric;
            var eNonGeneric = changedArgs;

            ClearPendingEvents();
            if (eGeneric != null)
            {
                OnChanged(eGeneric);
            }
            if (eNonGeneric != null)
            {
                OnChanged(eNonGeneric);
            }
        }

        /// <summary>
        /// Invoked when the initialization process starts.
        /// </summary>
        protected virtual void BeginInitCore()
        {
            // Do nothing.
        }

        /// <summary>
        /// Invoked when the initialization process completes.
        /// </summary>
        protected virtual void EndInitCore()
        {
            // Do nothing.
        }

        /// <summary>
        /// When overridden in a derived class, gets this value of the value.
        /// </summary>
        /// <returns>The value of the value.</returns>
        protected virtual T GetInstanceValue()
        {
            return currentValue;
        }

        /// <summary>
        /// Gets the value of the value from the specified device connection.
        /// </summary>
        /// <param name="connection">An active device connection.</param>
        /// <returns>The value of the value.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection"/> is <see langword="null"/>.
        /// </exception>
        protected virtual T GetValueCore(NckDeviceConnection connection)
        {
            ArgumentGuard.NotNull(connection, nameof(connection), false);

            // Assigning through Value validates the value read and raises Changed. The return
            // re-reads through the getter, so overrides of GetInstanceValue apply.
            Value = connection.ReadValue<T>(typeValue.Address);
            return Value;
        }

        /// <summary>
        /// Raised when the value of THIS instance changes.
        /// </summary>
        /// <param name="e">The event argument.</param>
        protected virtual void OnChanged(ValueChangedEventArgs<T> e)
        {
            changedHandlerGeneric?.Invoke(this, e);
        }

        /// <summary>
        /// Raised when the value of THIS instance changes.
        /// </summary>
        /// <param name="e">The event argument.</param>
        protected virtual void OnChanged(ValueChangedEventArgs e)
        {
            changedHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="oldValue">The previous value of the value.</param>
        /// <param name="newValue">The current value of the value.</param>
        protected virtual void RaiseChanged(T oldValue, T newValue)
        {
            // During initialization only the arguments are stored; FlushPendingChanges invokes the
            // handlers later.
            if (initializing)
            {
                changedArgsGeneric = new ValueChangedEventArgs<T>(oldValue, newValue);
                changedArgs = new ValueChangedEventArgs(oldValue, newValue);
            }
            else
            {
                OnChanged(new ValueChangedEventArgs<T>(oldValue, newValue));
                OnChanged(new ValueChangedEventArgs(oldValue, newValue));
            }
        }

        /// <summary>
        /// When overridden in a derived class, sets the value of the instance.
        /// </summary>
        /// <param name="value">The new value of the instance.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="value"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="value"/> is not a valid value for the instance.
        /// </exception>
        protected virtual void SetInstanceValue(T value)
        {
            currentValue = value;
        }

        /// <summary>
        /// Writes the specified value to the corresponding address of the value in NC.
        /// </summary>
        /// <param name="connection">An active device connection.</param>
        /// <param name="value">The new value of the value.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection"/> is <see langword="null"/> -or-
        /// <paramref name="value"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="value"/> is not a valid value for the instance.
        /// </exception>
        protected virtual void SetValueCore(NckDeviceConnection connection, T value)
        {
            ArgumentGuard.NotNull(connection, nameof(connection), false);
            ValidateValue(value);
            // Value types are written by their type, and all other types by address.
            if (typeValue is NckValueType valueType)
                connection.WriteValue<T>(valueType, value);
            else
                connection.WriteValue<T>(typeValue.Address, value);
            // The local value is updated only after the write returns. If the write throws, the
            // instance keeps its previous value.
            Value = value;
        }

        private T ReadGuarded(NckDeviceConnection connection)
        {
            try
            {
                // Set inside the try, so the finally resets it even when GetValueCore throws.
                isReading = true;
                return GetValueCore(connection);
            }
            finally
            {
                isReading = false;
            }
        }

        private void WriteGuarded(NckDeviceConnection connection, T value)
        {
            try
            {
                isWriting = true;
                SetValueCore(connection, value);
            }
            finally
            {
                isWriting = false;
            }
        }
    }
}
