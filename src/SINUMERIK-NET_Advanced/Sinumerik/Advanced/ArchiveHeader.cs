using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents one NCK alarm record as the alarm subscriptions read it from the device.
    /// </summary>
    /// <remarks>
    /// A record is <see cref="Size"/> bytes long, big-endian:
    /// bytes 0-3 the alarm number (0 = empty slot), 4-7 the alarm instance (sequence) number,
    /// 8-9 the alarm state (1 = created, 2 = deleted, 0 = not stated), 10-11 reserved,
    /// 12-19 the time stamp as S7 DATE_AND_TIME (BCD), 20-67 four parameters of
    /// <see cref="ParameterSize"/> bytes each (ASCII, zero padded).
    /// </remarks>
    internal sealed class ArchiveHeader
    {
        /// <summary>The length of a record in bytes.</summary>
        public const int Size = 68;

        /// <summary>The number of parameters of a record.</summary>
        public const int ParameterCount = 4;

        /// <summary>The length of a parameter in bytes.</summary>
        public const int ParameterSize = 12;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly uint alarmNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly uint instance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ushort state;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DateTime timestamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object[] parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveHeader"/> class.
        /// </summary>
        public ArchiveHeader(uint alarmNumber, uint instance, ushort state, DateTime timestamp, object[] parameters)
        {
            this.alarmNumber = alarmNumber;
            this.instance = instance;
            this.state = state;
            this.timestamp = timestamp;
            this.parameters = parameters ?? Array.Empty<object>();
        }

        /// <summary>Gets the alarm number; 0 for an empty slot.</summary>
        public uint GetPayload() => this.alarmNumber;

        /// <summary>Gets the alarm instance (sequence) number.</summary>
        public long Minor() => this.instance;

        /// <summary>Gets the alarm state, if the record states one.</summary>
        public uint? PrimaryOffset() => this.state == 0 ? (uint?)null : this.state;

        /// <summary>Gets the time the alarm occurred.</summary>
        public DateTime Timestamp() => this.timestamp;

        /// <summary>Gets the alarm parameters.</summary>
        public IEnumerable<object> Entries() => this.parameters;

        /// <summary>
        /// Reads one record at <paramref name="offset"/> of <paramref name="data"/>.
        /// </summary>
        public static ArchiveHeader Parse(byte[] data, int offset)
        {
            Guard.NotNull(data, nameof(data));
            if (offset < 0 || offset + Size > data.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            uint number = BigEndianCodec.ReadUInt32(data, offset);
            uint instance = BigEndianCodec.ReadUInt32(data, offset + 4);
            ushort state = BigEndianCodec.ReadUInt16(data, offset + 8);
            DateTime timestamp = ReadDateAndTime(data, offset + 12);

            object[] parameters = new object[ParameterCount];
            for (int i = 0; i < ParameterCount; i++)
            {
                int start = offset + 20 + (i * ParameterSize);
                int length = 0;
                while (length < ParameterSize && data[start + length] != 0)
                {
                    length++;
                }

                parameters[i] = Encoding.ASCII.GetString(data, start, length);
            }

            return new ArchiveHeader(number, instance, state, timestamp, parameters);
        }

        /// <summary>
        /// Writes the record in the layout <see cref="Parse"/> reads.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] data = new byte[Size];
            BigEndianCodec.GetBytes(this.alarmNumber).CopyTo(data, 0);
            BigEndianCodec.GetBytes(this.instance).CopyTo(data, 4);
            BigEndianCodec.GetBytes(this.state).CopyTo(data, 8);
            if (this.timestamp != DateTime.MinValue)
            {
                PlcDateTime.GetBytes(this.timestamp).CopyTo(data, 12);
            }

            for (int i = 0; i < ParameterCount && i < this.parameters.Length; i++)
            {
                byte[] text = Encoding.ASCII.GetBytes(Convert.ToString(this.parameters[i], System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
                Array.Copy(text, 0, data, 20 + (i * ParameterSize), Math.Min(text.Length, ParameterSize));
            }

            return data;
        }

        private static DateTime ReadDateAndTime(byte[] data, int offset)
        {
            int month = BcdConverter.ToInt32(data[offset + 1]);
            int day = BcdConverter.ToInt32(data[offset + 2]);
            if (month < 1 || month > 12 || day < 1 || day > 31 || BcdConverter.ToInt32(data[offset + 3]) > 23
                || BcdConverter.ToInt32(data[offset + 4]) > 59 || BcdConverter.ToInt32(data[offset + 5]) > 59)
            {
                return DateTime.MinValue;
            }

            try
            {
                return BigEndianCodec.ReadDateTime(data, offset);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }
    }
}
