using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Simatic.Advanced
{
    /// <summary>
    /// A value in the PLC.
    /// </summary>
    /// <typeparam name="T">The CLR type of the value.</typeparam>
    public abstract class PlcValue<T> : IPlcValue<T>, ISupportInitialize
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int initDepth;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool initializing;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool valueModified;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T pendingValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T currentValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcName name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcStatus status;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueChangedEventHandler changed;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValueChangedEventArgs pendingChange;

        /// <summary>
        /// Initializes a new instance described by the specified type, holding the type's default value.
        /// </summary>
        /// <param name="type">The type that describes the value.</param>
        protected PlcValue(PlcType type)
        {
            ArgumentGuard.NotNull(type, "type", false);

            this.type = type;
            this.name = type.Name;
            this.currentValue = type.DefaultValue is T defaultValue ? defaultValue : default(T);
            this.status = new PlcStatus();
        }

        /// <summary>
        /// Initializes a new instance described by the specified type, holding the specified value.
        /// </summary>
        /// <param name="type">The type that describes the value.</param>
        /// <param name="value">The initial value.</param>
        protected PlcValue(PlcType type, T value)
            : this(type)
        {
            this.currentValue = value;
        }

        /// <summary>
        /// Initializes a new named instance described by the specified type, holding the specified value.
        /// </summary>
        /// <param name="type">The type that describes the value.</param>
        /// <param name="name">The symbolic name of the value.</param>
        /// <param name="value">The initial value.</param>
        protected PlcValue(PlcType type, PlcName name, T value)
            : this(type, value)
        {
            ArgumentGuard.NotNull(name, "name", false);
            this.name = name;
        }

        /// <summary>
        /// Occurs when the value changes.
        /// </summary>
        public event ValueChangedEventHandler Changed
        {
            add { this.changed += value; }
            remove { this.changed -= value; }
        }

        /// <summary>
        /// Gets or sets an additional descriptive text.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets the symbolic name of the value.
        /// </summary>
        public PlcName Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the status of the last read or write.
        /// </summary>
        public PlcStatus Status
        {
            get { return this.status; }
        }

        /// <summary>
        /// Gets or sets user data.
        /// </summary>
        public virtual object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Gets the type that describes the value.
        /// </summary>
        public PlcType Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public virtual T Value
        {
            get
            {
                return this.GetInstanceValue();
            }
            set
            {
                if (this.initializing)
                {
                    this.pendingValue = value;
                    this.valueModified = true;
                    return;
                }

                T oldValue = this.currentValue;
                if (!object.Equals(oldValue, value))
                {
                    this.ValidateValue(value);
                    this.currentValue = value;
                    this.RaiseChanged(oldValue, value);
                }
            }
        }

        object IPlcValue.Value
        {
            get { return this.Value; }
            set
            {
                this.ValidateValue(value);
                this.Value = (T)value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the instance is between BeginInit and EndInit.
        /// </summary>
        protected bool IsInitializing
        {
            get { return this.initializing; }
        }

        /// <summary>
        /// Returns the value of the specified instance.
        /// </summary>
        public static explicit operator T(PlcValue<T> value)
        {
            return value == null ? default(T) : value.Value;
        }

        void ISupportInitialize.BeginInit()
        {
            this.BeginInitCore();

            Interlocked.Increment(ref this.initDepth);
            this.initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            if (Interlocked.Decrement(ref this.initDepth) == 0)
            {
                try
                {
                    if (this.valueModified)
                    {
                        T oldValue = this.currentValue;
                        if (!object.Equals(oldValue, this.pendingValue))
                        {
                            this.ValidateValue(this.pendingValue);
                            this.currentValue = this.pendingValue;
                            this.RaiseChanged(oldValue, this.pendingValue);
                        }
                    }

                    this.EndInitCore();
                }
                finally
                {
                    this.valueModified = false;
                    this.initializing = false;
                }

                ValueChangedEventArgs e = this.pendingChange;
                this.pendingChange = null;
                if (e != null)
                {
                    this.OnChanged(e);
                }
            }
        }

        /// <summary>
        /// Reads the value from the specified device.
        /// </summary>
        public T GetValue(IPlcDevice device)
        {
            ArgumentGuard.NotNull(device, "device", false);
            return this.GetValueCore(device.CreateConnection(false));
        }

        object IPlcValue.GetValue(IPlcDevice device)
        {
            return this.GetValue(device);
        }

        /// <summary>
        /// Reads the value using the specified connection.
        /// </summary>
        public T GetValue(PlcDeviceConnection connection)
        {
            ArgumentGuard.NotNull(connection, "connection", false);
            return this.GetValueCore(connection);
        }

        object IPlcValue.GetValue(PlcDeviceConnection connection)
        {
            return this.GetValue(connection);
        }

        /// <summary>
        /// Writes the current value to the specified device.
        /// </summary>
        public void SetValue(IPlcDevice device)
        {
            this.SetValue(device, this.Value);
        }

        /// <summary>
        /// Writes the specified value to the specified device.
        /// </summary>
        public void SetValue(IPlcDevice device, T value)
        {
            ArgumentGuard.NotNull(device, "device", false);
            this.SetValueCore(device.CreateConnection(false), value);
        }

        void IPlcValue.SetValue(IPlcDevice device, object value)
        {
            this.SetValue(device, (T)value);
        }

        /// <summary>
        /// Writes the current value using the specified connection.
        /// </summary>
        public void SetValue(PlcDeviceConnection connection)
        {
            this.SetValue(connection, this.Value);
        }

        /// <summary>
        /// Writes the specified value using the specified connection.
        /// </summary>
        public void SetValue(PlcDeviceConnection connection, T value)
        {
            ArgumentGuard.NotNull(connection, "connection", false);
            this.ValidateValue(value);
            this.SetValueCore(connection, value);
        }

        void IPlcValue.SetValue(PlcDeviceConnection connection, object value)
        {
            this.SetValue(connection, (T)value);
        }

        /// <summary>
        /// Determines whether the specified value is of the CLR type of this value.
        /// </summary>
        public virtual bool IsValidType(object value)
        {
            if (value == null)
            {
                return this.type.IsClass;
            }

            Type frameworkType = this.type.FrameworkType;
            return frameworkType.IsInstanceOfType(value) || value is T;
        }

        /// <summary>
        /// Determines whether the specified value can be held by this value.
        /// </summary>
        public virtual bool IsValidValue(object value)
        {
            return value != null && this.IsValidType(value);
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the specified value can not be held by this value.
        /// </summary>
        public void ValidateValue(object value)
        {
            if (!this.IsValidValue(value))
            {
                throw new ArgumentException("The value does not match the type of the instance.", "value");
            }
        }

        /// <summary>
        /// Returns a copy moved by the specified number of operands.
        /// </summary>
        public IPlcValue Relocate(int operandNumber)
        {
            return this.Relocate(operandNumber, 0, 0);
        }

        /// <summary>
        /// Returns a copy moved by the specified number of operands and bytes.
        /// </summary>
        public IPlcValue Relocate(int operandNumber, int byteNumber)
        {
            return this.Relocate(operandNumber, byteNumber, 0);
        }

        /// <summary>
        /// Returns a copy moved by the specified number of operands, bytes and bits.
        /// </summary>
        public IPlcValue Relocate(int operandNumber, int byteNumber, int bitNumber)
        {
            if (this.type.Address == null)
            {
                throw new InvalidOperationException(StringTable.GetString(-305637178));
            }

            return this.RelocateCore(this.type.Address.Offset(operandNumber, byteNumber, bitNumber));
        }

        /// <summary>
        /// Returns a copy located at the specified address.
        /// </summary>
        public IPlcValue Relocate(PlcAddress address)
        {
            ArgumentGuard.NotNull(address, "address", false);
            return this.RelocateCore(address);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber)
        {
            return this.Relocate(operandNumber);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber)
        {
            return this.Relocate(operandNumber, byteNumber);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(int operandNumber, int byteNumber, int bitNumber)
        {
            return this.Relocate(operandNumber, byteNumber, bitNumber);
        }

        IPlcRelocatable IPlcRelocatable.Relocate(PlcAddress address)
        {
            return this.Relocate(address);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            object value = this.Value;
            string text = value == null ? "null" : value.ToString();

            if (this.type.Name == this.name)
            {
                return string.Format("[{0}] {1}", this.type.Identity, text);
            }

            return string.Format("{0} {1} = {2}", this.type, this.name, text);
        }

        /// <summary>
        /// Called when initialization begins.
        /// </summary>
        protected virtual void BeginInitCore()
        {
        }

        /// <summary>
        /// Called when initialization ends.
        /// </summary>
        protected virtual void EndInitCore()
        {
        }

        /// <summary>
        /// Gets the value held by this instance.
        /// </summary>
        protected virtual T GetInstanceValue()
        {
            return this.currentValue;
        }

        /// <summary>
        /// Reads the value using the specified connection. By default the value is read through an
        /// entity created by <see cref="Type"/>.
        /// </summary>
        protected virtual T GetValueCore(PlcDeviceConnection connection)
        {
            IPlcValue reader = this.CreateTypedValue();
            this.Value = (T)reader.GetValue(connection);
            return this.Value;
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        protected virtual void OnChanged(ValueChangedEventArgs e)
        {
            ValueChangedEventHandler handler = this.changed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event now, or when initialization ends.
        /// </summary>
        protected virtual void RaiseChanged(T oldValue, T newValue)
        {
            ValueChangedEventArgs e = new ValueChangedEventArgs(oldValue, newValue);

            if (this.initializing)
            {
                this.pendingChange = e;
            }
            else
            {
                this.OnChanged(e);
            }
        }

        /// <summary>
        /// Returns a copy of this value located at the specified address.
        /// </summary>
        protected abstract IPlcValue RelocateCore(PlcAddress address);

        /// <summary>
        /// Writes the value using the specified connection. By default the value is written through an
        /// entity created by <see cref="Type"/>.
        /// </summary>
        protected virtual void SetValueCore(PlcDeviceConnection connection, T value)
        {
            IPlcValue writer = this.CreateTypedValue();
            writer.SetValue(connection, value);
            this.Value = value;
        }

        private IPlcValue CreateTypedValue()
        {
            IPlcValue value = this.type.CreateValue();

            if (value.GetType() == this.GetType())
            {
                throw new NotSupportedException(StringTable.GetString(-305636451));
            }

            return value;
        }
    }
}
