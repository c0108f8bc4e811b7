using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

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
        /// Reads the records held in <paramref name="data"/>.
        /// </summary>
        /// <param name="data">The bytes read from the alarm address.</param>
        /// <returns>One record per full <see cref="Size"/> bytes, empty slots included.</returns>
        public static IEnumerable<ArchiveHeader> ParseAll(byte[] data)
        {
            List<ArchiveHeader> result = new List<ArchiveHeader>();
            if (data == null)
            {
                return result;
            }

            for (int offset = 0; offset + Size <= data.Length; offset += Size)
            {
                result.Add(Parse(data, offset));
            }

            return result;
        }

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

            uint number = ReadUInt32(data, offset);
            uint instance = ReadUInt32(data, offset + 4);
            ushort state = (ushort)((data[offset + 8] << 8) | data[offset + 9]);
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
            WriteUInt32(data, 0, this.alarmNumber);
            WriteUInt32(data, 4, this.instance);
            data[8] = (byte)(this.state >> 8);
            data[9] = (byte)this.state;
            WriteDateAndTime(data, 12, this.timestamp);

            for (int i = 0; i < ParameterCount && i < this.parameters.Length; i++)
            {
                byte[] text = Encoding.ASCII.GetBytes(Convert.ToString(this.parameters[i], System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
                Array.Copy(text, 0, data, 20 + (i * ParameterSize), Math.Min(text.Length, ParameterSize));
            }

            return data;
        }

        private static uint ReadUInt32(byte[] data, int offset)
        {
            return (uint)((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3]);
        }

        private static void WriteUInt32(byte[] data, int offset, uint value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        private static int FromBcd(byte value) => ((value >> 4) * 10) + (value & 0x0F);

        private static byte ToBcd(int value) => (byte)(((value / 10) << 4) | (value % 10));

        private static DateTime ReadDateAndTime(byte[] data, int offset)
        {
            int year = FromBcd(data[offset]);
            int month = FromBcd(data[offset + 1]);
            int day = FromBcd(data[offset + 2]);
            int hour = FromBcd(data[offset + 3]);
            int minute = FromBcd(data[offset + 4]);
            int second = FromBcd(data[offset + 5]);
            int millisecond = (FromBcd(data[offset + 6]) * 10) + (data[offset + 7] >> 4);

            if (month < 1 || month > 12 || day < 1 || day > 31 || hour > 23 || minute > 59 || second > 59)
            {
                return DateTime.MinValue;
            }

            year += year < 90 ? 2000 : 1900;
            try
            {
                return new DateTime(year, month, day, hour, minute, second, millisecond);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        private static void WriteDateAndTime(byte[] data, int offset, DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                return;
            }

            data[offset] = ToBcd(value.Year % 100);
            data[offset + 1] = ToBcd(value.Month);
            data[offset + 2] = ToBcd(value.Day);
            data[offset + 3] = ToBcd(value.Hour);
            data[offset + 4] = ToBcd(value.Minute);
            data[offset + 5] = ToBcd(value.Second);
            data[offset + 6] = ToBcd(value.Millisecond / 10);
            data[offset + 7] = (byte)(((value.Millisecond % 10) << 4) | ((int)value.DayOfWeek + 1));
        }
    }
}
