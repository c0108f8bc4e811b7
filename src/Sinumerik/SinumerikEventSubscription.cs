using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Reads the alarm or message records of an NCK address at the publishing interval and
    /// raises an event for each record that appears (created) and each that goes (deleted).
    /// </summary>
    /// <typeparam name="TSource">The record read: <see cref="ArchiveHeader"/> or <see cref="MessageSource"/>.</typeparam>
    /// <typeparam name="TEvent">The event a record becomes.</typeparam>
    internal abstract class SinumerikEventSubscription<TSource, TEvent> : NckEventSubscription
        where TSource : class
        where TEvent : NckEvent
    {
        /// <summary>The most alarm records read in one poll (one record a line).</summary>
        public const int AlarmSlots = 8;

        /// <summary>The length of the message text read in bytes.</summary>
        public const int MessageLength = 64;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int nextId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NckAddress address;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Func<TSource, TEvent> convert;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<Tuple<long, long>, TEvent> active;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PollingTimer poller;

        private protected SinumerikEventSubscription(SinumerikDeviceConnection connection, NckAddress address, Func<TSource, TEvent> convert)
            : base(connection)
        {
            Guard.NotNull(address, nameof(address));
            Guard.NotNull(convert, nameof(convert));

            this.address = address;
            this.convert = convert;
            this.active = new Dictionary<Tuple<long, long>, TEvent>();
            this.poller = new PollingTimer(this.Poll);
            this.ApplyChangesCore();
            this.EnsureCreated();
        }

        internal override void ExecuteCreate()
        {
            this.EnsureCreated();
        }

        private protected override Task<int> CreateCore()
        {
            this.poller.Start(this.CurrentPublishingInterval);
            return Task.FromResult(Interlocked.Increment(ref nextId));
        }

        protected override void ApplyChangesCore()
        {
            base.ApplyChangesCore();
            this.poller.Restart(this.CurrentPublishingInterval);
        }

        protected override void RefreshCore()
        {
            this.poller.Run();
        }

        protected override void RepublishCore()
        {
            this.poller.Start(this.CurrentPublishingInterval);
            this.poller.Run();
        }

        protected override void UnsubscribeCore()
        {
            this.poller.Stop();
        }

        /// <summary>
        /// Reads the records once and raises the events of what changed since the last read.
        /// </summary>
        private void Poll()
        {
            try
            {
                NckDeviceConnection connection = this.GetConnection();
                if (connection == null || connection.IsDisposed() || !connection.IsConnected)
                {
                    return;
                }

                IEnumerable<TSource> records = this.ReadRecords(connection);
                this.Status.SetCode(NckStatusCode.NoError);
                this.Status.SetInnerException(null);
                this.Process(records);
            }
            catch (Exception ex)
            {
                NckException nckException = ex as NckException;
                this.Status.SetCode(nckException != null ? nckException.Code : NckStatusCode.General);
                this.Status.SetInnerException(ex);
                NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
            }
        }

        /// <summary>
        /// Compares the events of the records read with the active events: raises the new ones and
        /// marks and raises the ones gone or stated as deleted.
        /// </summary>
        internal void Process(IEnumerable<TSource> records)
        {
            List<TEvent> raised = new List<TEvent>();
            lock (this.active)
            {
                HashSet<Tuple<long, long>> seen = new HashSet<Tuple<long, long>>();
                foreach (TSource record in records)
                {
                    TEvent item = this.convert(record);
                    if (item == null)
                    {
                        continue;
                    }

                    Tuple<long, long> key = Tuple.Create(item.GetEventId(), item.InstanceId);
                    if (item.State == NckEventState.Deleted)
                    {
                        if (this.active.TryGetValue(key, out TEvent known))
                        {
                            this.active.Remove(key);
                            known.MarkDeleted();
                            raised.Add(known);
                        }

                        continue;
                    }

                    seen.Add(key);
                    if (!this.active.ContainsKey(key))
                    {
                        this.active.Add(key, item);
                        raised.Add(item);
                    }
                }

                foreach (Tuple<long, long> key in this.active.Keys.Where(key => !seen.Contains(key)).ToArray())
                {
                    TEvent known = this.active[key];
                    this.active.Remove(key);
                    known.MarkDeleted();
                    raised.Add(known);
                }
            }

            foreach (TEvent item in raised.OrderBy(item => item.State != NckEventState.Deleted))
            {
                this.OnEventReceived(new NckEventReceivedEventArgs(item));
            }
        }

        /// <summary>
        /// Reads the records: the message text at the address, or the alarm records one a line
        /// from the line of the address on, up to <see cref="AlarmSlots"/> or the first empty one.
        /// </summary>
        private IEnumerable<TSource> ReadRecords(NckDeviceConnection connection)
        {
            if (typeof(TSource) != typeof(ArchiveHeader))
            {
                return new TSource[] { MessageSource.Parse(ReadBytes(connection, this.address, MessageLength)) as TSource };
            }

            List<TSource> records = new List<TSource>();
            NckRange range = this.address.Range;
            for (int slot = 0; slot < AlarmSlots; slot++)
            {
                NckAddress slotAddress = slot == 0
                    ? this.address
                    : new NckAddress(this.address.Module, new NckRange(range.Unit, range.Column, range.Line + slot, range.Count));
                byte[] data = ReadBytes(connection, slotAddress, ArchiveHeader.Size);
                if (data == null || data.Length < ArchiveHeader.Size)
                {
                    break;
                }

                ArchiveHeader record = ArchiveHeader.Parse(data, 0);
                if (record.GetPayload() == 0u)
                {
                    break;
                }

                records.Add(record as TSource);
            }

            return records;
        }

        /// <summary>
        /// Reads <paramref name="count"/> bytes (NC type BYTE) at the address; a line the device
        /// does not hold (no data, address out of range) reads as no record.
        /// </summary>
        /// <returns>The bytes, or <see langword="null"/> if the device holds no data at the address.</returns>
        private static byte[] ReadBytes(NckDeviceConnection connection, NckAddress address, int count)
        {
            sbyte[] values;
            try
            {
                values = connection.ReadValues<sbyte>(address, count);
            }
            catch (NckException ex) when (ex.Code == NckStatusCode.NoData || ex.Code == NckStatusCode.AddressOutOfRange)
            {
                return null;
            }

            return values == null ? null : Array.ConvertAll(values, value => unchecked((byte)value));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            this.poller.Stop();
        }
    }
}
