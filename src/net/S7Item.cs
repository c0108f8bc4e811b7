using System;
using System.Diagnostics;

namespace Simatic
{
    /// <summary>
    /// One variable of a read or write request of <see cref="IPS7" />: its address, the bytes read or to write, and its result.
    /// </summary>
    internal sealed class S7Item
    {
        /// <summary>The transport size of a bit item (ANY pointer).</summary>
        public const byte TransportBit = 0x01;

        /// <summary>The transport size of a byte item (ANY pointer).</summary>
        public const byte TransportByte = 0x02;

        /// <summary>The transport size of a counter item (ANY pointer).</summary>
        public const byte TransportCounter = 0x1C;

        /// <summary>The transport size of a timer item (ANY pointer).</summary>
        public const byte TransportTimer = 0x1D;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] data = Array.Empty<byte>();

        private S7Item()
        {
        }

        /// <summary>Gets the area character.</summary>
        public char Area { get; private set; }

        /// <summary>Gets the S7 area code.</summary>
        public byte AreaCode { get; private set; }

        /// <summary>Gets the data block number (0 outside data blocks).</summary>
        public int DbNumber { get; private set; }

        /// <summary>Gets the start byte (or timer/counter number).</summary>
        public int Start { get; private set; }

        /// <summary>Gets the bit number of a bit item.</summary>
        public int Bit { get; private set; }

        /// <summary>Gets the number of bytes of the item.</summary>
        public int ByteCount { get; private set; }

        /// <summary>Gets a value indicating whether the item is a single bit.</summary>
        public bool IsBit { get; private set; }

        /// <summary>Gets a value indicating whether the item addresses timers or counters (2 bytes each).</summary>
        public bool IsTimerOrCounter
        {
            get { return this.AreaCode == 0x1C || this.AreaCode == 0x1D; }
        }

        /// <summary>Gets or sets the bytes read or to write.</summary>
        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value ?? Array.Empty<byte>(); }
        }

        /// <summary>Gets or sets the result (0 or a status code).</summary>
        public int Result { get; set; } = -1;

        /// <summary>
        /// Creates an item, or returns <see langword="null" /> when the area is unknown or the size is not valid.
        /// </summary>
        public static S7Item Create(char area, int dbNumber, int start, int bit, int byteCount, bool isBit)
        {
            byte code = IPS7.GetAreaCode(area);
            if (code == 0 || start < 0 || byteCount <= 0 || byteCount > 65535 || bit < 0 || bit > 7)
            {
                return null;
            }
            if ((code == 0x1C || code == 0x1D) && (isBit || (byteCount & 1) != 0))
            {
                return null;
            }
            return new S7Item
            {
                Area = area,
                AreaCode = code,
                DbNumber = code == 0x84 ? dbNumber : 0,
                Start = start,
                Bit = isBit ? bit : 0,
                ByteCount = isBit ? 1 : byteCount,
                IsBit = isBit,
            };
        }

        /// <summary>
        /// Creates the ANY item specification (12 bytes: 0x12, 0x0A, 0x10, transport size, count, DB, area, address).
        /// </summary>
        public PlcMessageHeader CreateSpecification()
        {
            PlcMessageHeader specification = new PlcMessageHeader();
            if (this.IsBit)
            {
                specification.SetFlags(TransportBit);
                specification.SetLength(1);
            }
            else if (this.IsTimerOrCounter)
            {
                specification.SetFlags(this.AreaCode == 0x1D ? TransportTimer : TransportCounter);
                specification.SetLength((ushort)(this.ByteCount / 2));
            }
            else
            {
                specification.SetFlags(TransportByte);
                specification.SetLength((ushort)this.ByteCount);
            }
            specification.SetSequence((ushort)this.DbNumber);
            specification.SetPriority(this.AreaCode);
            specification.SetAddressValue(this.IsTimerOrCounter ? (uint)this.Start : (uint)this.Start << 3 | (uint)this.Bit);
            return specification;
        }
    }
}
