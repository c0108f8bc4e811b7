/*
 * Event data reporting a value's old and new states. It comes in a generic form and a non-generic
 * form fixed to object. The constructor stores both values once through private setters, and no
 * public member can change them afterwards.
 */
#pragma warning disable CA1034

using System;
using System.Diagnostics;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Fixes T to object, so handlers can be written without knowing the value type.
    /// </summary>
    public class ValueChangedEventArgs : ValueChangedEventArgs<object>
    {
        public ValueChangedEventArgs(object oldValue, object newValue)
            : base(oldValue, newValue)
        {
        }
    }

    public class ValueChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Old is stored before new, but the order has no effect because the setters write separate
        /// fields.
        /// </summary>
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            this.SetOldValue(oldValue);
            this.SetNewValue(newValue);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T newValue;

        public T NewValue
        {
            get
            {
                return this.newValue;
            }
        }

        private void SetNewValue(T value)
        {
            this.newValue = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T oldValue;

        public T OldValue
        {
            get
            {
                return this.oldValue;
            }
        }

        private void SetOldValue(T value)
        {
            this.oldValue = value;
        }
    }
}
