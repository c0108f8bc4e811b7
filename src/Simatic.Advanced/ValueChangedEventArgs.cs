using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides the old and the new value of a changed PLC value.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object oldValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object newValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue">The value before the change.</param>
        /// <param name="newValue">The value after the change.</param>
        public ValueChangedEventArgs(object oldValue, object newValue)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// Gets the value after the change.
        /// </summary>
        public object NewValue
        {
            get { return this.newValue; }
        }

        /// <summary>
        /// Gets the value before the change.
        /// </summary>
        public object OldValue
        {
            get { return this.oldValue; }
        }
    }
}
