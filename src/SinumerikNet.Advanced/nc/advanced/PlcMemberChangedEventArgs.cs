using System;
using System.Diagnostics;

namespace Simatic.Advanced
{
    /// <summary>
    /// Provides data about a <see cref="PlcMember"/> whose value has been changed.
    /// </summary>
    public class PlcMemberChangedEventArgs : ValueChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlcMemberChangedEventArgs"/> class with the specified
        /// values.
        /// </summary>
        /// <param name="member">Member whose value has been changed.</param>
        /// <param name="oldValue">Old member value before the changes applied.</param>
        /// <param name="newValue">New member value after the changes applied.</param>
        /// <exception cref="ArgumentNullException"><paramref name="member"/> is <c>null</c>.</exception>
        public PlcMemberChangedEventArgs(PlcMember member, Object oldValue, Object newValue)
            : base(oldValue, newValue)
        {
            // The base constructor has already run, so old and new values are stored even when
            // this check throws.
            ArgumentGuard.NotNull(member, nameof(member), false);
            SetMember(member);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlcMember member; 
        
        /// <summary>
        /// Gets the member whose value has been changed.
        /// </summary>
        /// <value>Member whose value has been changed.</value>
        public PlcMember Member { get { return member; } }

        private void SetMember(PlcMember value)
        {
            member = value;
        }
    }
}
