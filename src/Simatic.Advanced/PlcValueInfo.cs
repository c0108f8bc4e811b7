using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Describes a value member of a PLC structure with its initial value.
    /// </summary>
    /// <typeparam name="T">The CLR type of the value.</typeparam>
    public abstract class PlcValueInfo<T> : PlcMemberInfo, IPlcValueInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T initialValue;

        /// <summary>
        /// Initializes a new instance with the type's default value as initial value.
        /// </summary>
        /// <param name="type">The type of the member.</param>
        /// <param name="name">The name of the member.</param>
        protected PlcValueInfo(PlcType type, PlcName name)
            : base(type, name)
        {
            this.initialValue = type.DefaultValue is T defaultValue ? defaultValue : default(T);
        }

        /// <summary>
        /// Initializes a new instance with the specified initial value.
        /// </summary>
        /// <param name="type">The type of the member.</param>
        /// <param name="name">The name of the member.</param>
        /// <param name="initialValue">The value the member starts with.</param>
        protected PlcValueInfo(PlcType type, PlcName name, T initialValue)
            : base(type, name)
        {
            this.initialValue = initialValue;
        }

        /// <summary>
        /// Gets or sets the value the member starts with.
        /// </summary>
        public T InitialValue
        {
            get { return this.initialValue; }
            set { this.initialValue = value; }
        }

        object IPlcValueInfo.InitialValue
        {
            get { return this.initialValue; }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            object value = this.initialValue;
            return string.Format("{0} = {1}", base.ToString(), value == null ? "null" : value);
        }
    }
}
