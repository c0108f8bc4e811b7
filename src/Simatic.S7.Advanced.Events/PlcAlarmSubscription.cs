using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Simatic.Advanced
{
    /// <summary>
    /// Reads the alarm and message bits of a SINUMERIK PLC (data block <see cref="AlarmBlock"/>) at the publishing
    /// interval and raises a <see cref="PlcAlarm"/> or <see cref="PlcMessage"/> when a bit is set (created) and
    /// again when it is reset (deleted).
    /// </summary>
    /// <remarks>
    /// One bit a number, <see cref="AlarmBlockLength"/> bytes: channel c (1..8) at byte (c-1)*18 with the numbers
    /// 5c0000 + 0..15, 5c0100 + 0..31, 5c0200 + 0..31, 5c0300, 5c1100, 5c1200, 5c1300 + 0..15; axis a (1..18) at
    /// byte 144 + (a-1)*2 with 600000 + a*100 + 0..15; user area k (0..31) at byte 180 + k*8 with
    /// 700000 + k*100 + 0..63. Bit i of a group is bit i%8 of the group's byte i/8. A number in the primary
    /// ranges of <see cref="PlcEvent"/> is an alarm; one only in the secondary ranges is a message.
    /// </remarks>
    internal sealed class PlcAlarmSubscription : PlcEventSubscription
    {
        /// <summary>The number of the data block that holds the alarm bits.</summary>
        public const int AlarmBlock = 2;

        /// <summary>The length of the alarm bits in bytes.</summary>
        public const int AlarmBlockLength = 436;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int[][] groups = CreateGroups();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int nextId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PlcSubscriptionMode mode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<long, PlcEvent> active;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PollingTimer poller;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcAlarmSubscription"/> class and starts reading.
        /// </summary>
        /// <param name="client">The link to the connection to read through.</param>
        /// <param name="mode">The mode of the subscription.</param>
        public PlcAlarmSubscription(PacketClient client, PlcSubscriptionMode mode)
            : base(client)
        {
            this.mode = mode;
            this.active = new Dictionary<long, PlcEvent>();
            this.poller = new PollingTimer(this.Poll);
            this.ApplyChangesCore();
            this.EnsureCreated();
        }

        /// <inheritdoc />
        public override PlcSubscriptionMode Mode => this.mode;

        /// <summary>
        /// Gets the event number of a bit of the alarm block.
        /// </summary>
        /// <param name="bitOffset">The bit offset from the start of the block (byte * 8 + bit).</param>
        /// <returns>The event number, or -1 if the bit stands for no event.</returns>
        internal static long GetEventId(int bitOffset)
        {
            foreach (int[] group in groups)
            {
                int index = bitOffset - (group[1] * 8);
                if (index >= 0 && index < group[2])
                {
                    return group[0] + index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the bit offset in the alarm block (byte * 8 + bit) of an event number.
        /// </summary>
        /// <returns>The bit offset, or -1 if the number has no bit.</returns>
        internal static int GetBitOffset(long eventId)
        {
            foreach (int[] group in groups)
            {
                long index = eventId - group[0];
                if (index >= 0 && index < group[2])
                {
                    return (group[1] * 8) + (int)index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Creates the event of a number: a <see cref="PlcAlarm"/> for a number in the primary ranges, a
        /// <see cref="PlcMessage"/> for one in the secondary ranges only, otherwise an alarm.
        /// </summary>
        internal static PlcEvent CreateEvent(long eventId, DateTime timestamp)
        {
            if (!PlcEvent.IsInPrimaryRange(eventId) && PlcEvent.IsInSecondaryRange(eventId))
            {
                return new PlcMessage(eventId, PlcEventState.Created, true, false, timestamp, Array.Empty<object>());
            }

            return new PlcAlarm(eventId, PlcEventState.Created, true, false, timestamp, Array.Empty<object>());
        }

        /// <summary>
        /// Reads the alarm bits once and raises the events of what changed since the last read.
        /// </summary>
        private void Poll()
        {
            try
            {
                PlcDeviceConnection connection = this.GetContext().Connection;
                if (connection.IsDisposed() || !connection.IsConnected)
                {
                    return;
                }

                byte[] bits = connection.ReadValues<byte>(new PlcByteAddress(PlcOperandType.DataBlock, AlarmBlock, 0), AlarmBlockLength);
                this.Status.SetCode(PlcStatusCode.NoError);
                this.Status.SetInnerException(null);
                this.Process(bits);
            }
            catch (Exception ex)
            {
                PlcException plcException = ex as PlcException;
                this.Status.SetCode(plcException != null ? plcException.Code : PlcStatusCode.General);
                this.Status.SetInnerException(ex);
            }
        }

        /// <summary>
        /// Compares the bits read with the active events: raises an event for each bit set that was not and
        /// marks deleted and raises each active event whose bit is reset.
        /// </summary>
        /// <param name="bits">The bytes of the alarm block.</param>
        internal void Process(byte[] bits)
        {
            List<PlcEvent> raised = new List<PlcEvent>();
            DateTime now = DateTime.Now;
            lock (this.active)
            {
                HashSet<long> set = new HashSet<long>();
                for (int offset = 0; offset < bits.Length * 8; offset++)
                {
                    if ((bits[offset / 8] & (1 << (offset % 8))) == 0)
                    {
                        continue;
                    }

                    long eventId = GetEventId(offset);
                    if (eventId < 0)
                    {
                        continue;
                    }

                    set.Add(eventId);
                    if (!this.active.ContainsKey(eventId))
                    {
                        PlcEvent item = CreateEvent(eventId, now);
                        this.active.Add(eventId, item);
                        raised.Add(item);
                    }
                }

                foreach (long eventId in this.active.Keys.Where(key => !set.Contains(key)).ToArray())
                {
                    PlcEvent item = this.active[eventId];
                    this.active.Remove(eventId);
                    item.Delete();
                    raised.Add(item);
                }
            }

            foreach (PlcEvent item in raised)
            {
                this.OnEventReceived(new PlcEventReceivedEventArgs(item));
            }
        }

        /// <inheritdoc />
        internal override void ReleaseResources()
        {
            this.poller.Stop();
            lock (this.active)
            {
                this.active.Clear();
            }
        }

        /// <inheritdoc />
        protected override void ApplyChangesCore()
        {
            base.ApplyChangesCore();
            this.poller.Restart(this.CurrentPublishingInterval);
        }

        /// <inheritdoc />
        protected override void RefreshCore()
        {
            this.poller.Run();
        }

        /// <inheritdoc />
        protected override void RepublishCore()
        {
            this.poller.Start(this.CurrentPublishingInterval);
            this.poller.Run();
        }

        /// <inheritdoc />
        protected override void UnsubscribeCore()
        {
            this.poller.Stop();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            this.poller.Stop();
        }

        private protected override Task<int> CreateCoreAsync()
        {
            this.poller.Start(this.CurrentPublishingInterval);
            return Task.FromResult(Interlocked.Increment(ref nextId));
        }

        // The groups of bits: first number, byte offset, number of bits.
        private static int[][] CreateGroups()
        {
            List<int[]> result = new List<int[]>();
            int[] channelGroups = { 0, 100, 200, 300, 1100, 1200, 1300 };
            int[] channelBytes = { 0, 2, 6, 10, 12, 14, 16 };
            int[] channelBits = { 16, 32, 32, 16, 16, 16, 16 };
            for (int channel = 1; channel <= 8; channel++)
            {
                for (int i = 0; i < channelGroups.Length; i++)
                {
                    result.Add(new[] { 500000 + (channel * 10000) + channelGroups[i], ((channel - 1) * 18) + channelBytes[i], channelBits[i] });
                }
            }

            for (int axis = 1; axis <= 18; axis++)
            {
                result.Add(new[] { 600000 + (axis * 100), 144 + ((axis - 1) * 2), 16 });
            }

            for (int area = 0; area < 32; area++)
            {
                result.Add(new[] { 700000 + (area * 100), 180 + (area * 8), 64 });
            }

            return result.ToArray();
        }
    }
}
