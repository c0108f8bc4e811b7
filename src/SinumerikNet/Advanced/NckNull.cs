using System;
using System.ComponentModel;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Provides an empty placeholder representation of a NC object.
    /// </summary>
    public sealed class NckNull : INckValue, INckSymbol, INckEntity, INckStatusProvider, ISupportInitialize
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string description;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private NckName name;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private NckStatus status;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object tag;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private NckType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="NckNull"/> class with the specified token and a length of one.
        /// </summary>
        /// <param name="token">A value representing a token.</param>
        public NckNull(NckToken token)
            : this(token, 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NckNull"/> class with the specified token.
        /// </summary>
        /// <param name="token">A value representing a token.</param>
        /// <param name="length">The length to use.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="length"/> is less than one.</exception>
        public NckNull(NckToken token, int length)
            : this()
        {
            Guard.NotNull((object)token, StringTable.GetString(-305645175), false);
            Guard.InRange<int>(length, StringTable.GetString(-305633796), 1, int.MaxValue);
            name = (NckName)StringTable.GetString(-305633841);
            type = NckType.Of(NckTypeCode.Empty, NckTypeEndianness.LittleEndian, typeof(void), (NckIdentity)token, length);
        }

        private NckNull()
        {
            status = new NckStatus();
        }

        event ValueChangedEventHandler INckValue.Changed
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Gets or sets the description associated with the value.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets the name of the symbol.
        /// </summary>
        public NckName Name
        {
            get { return name; }
        }

        NckStatus INckStatusProvider.Status
        {
            get { return status; }
        }

        /// <summary>
        /// Gets or sets an object containing any additional data for the value.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets an instance of the current type, containing meta-data for the symbol.
        /// </summary>
        public NckType Type
        {
            get { return type; }
        }

        object INckValue.Value
        {
            get { return null; }
            set { }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        object INckValue.GetValue(INckDevice device)
        {
            Guard.NotNull((object)device, StringTable.GetString(-305632224), false);
            return null;
        }

        object INckValue.GetValue(NckDeviceConnection connection)
        {
            Guard.NotNull((object)connection, StringTable.GetString(-305632593), false);
            return null;
        }

        /// <summary>
        /// Determines whether the specified value matches the symbol type.
        /// </summary>
        /// <param name="value">The value to be checked.</param>
        /// <returns><see langword="true"/> if the specified value is of the same type as the symbol; otherwise,
        /// <see langword="false"/>.</returns>
        public bool IsValidType(object value)
        {
            return value == null;
        }

        /// <summary>
        /// Determines whether the specified value is valid for the symbol.
        /// </summary>
        /// <param name="value">The value to be checked.</param>
        /// <returns><see langword="true"/> if the specified value is valid for the symbol; otherwise,
        /// <see langword="false"/>.</returns>
        public bool IsValidValue(object value)
        {
            return value == null;
        }

        void INckValue.SetValue(INckDevice device)
        {
            Guard.NotNull((object)device, StringTable.GetString(-305632224), false);
        }

        void INckValue.SetValue(INckDevice device, object value)
        {
            Guard.NotNull((object)device, StringTable.GetString(-305632224), false);
        }

        void INckValue.SetValue(NckDeviceConnection connection)
        {
            Guard.NotNull((object)connection, StringTable.GetString(-305632593), false);
        }

        void INckValue.SetValue(NckDeviceConnection connection, object value)
        {
            Guard.NotNull((object)connection, StringTable.GetString(-305632593), false);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return StringTable.GetString(-305632163);
        }

        /// <summary>
        /// Checks whether a value is valid for this symbol. Every value is accepted.
        /// </summary>
        /// <param name="value">The value to check.</param>
        public void ValidateValue(object value)
        {
        }
    }
}
