using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using DeviceStandIn;
using Simatic.Advanced;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    /// <summary>
    /// Waits for the events a subscription delivers.
    /// </summary>
    internal sealed class EventSink<T>
    {
        private readonly BlockingCollection<T> items = new BlockingCollection<T>();

        public void Add(T item) => this.items.Add(item);

        /// <summary>Takes the next event that fits, skipping the others; fails after five seconds.</summary>
        public T Next(Func<T, bool> fits)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < end)
            {
                if (this.items.TryTake(out T item, end - DateTime.UtcNow) && fits(item))
                {
                    return item;
                }
            }

            throw new TimeoutException("No event came that fits.");
        }

        /// <summary>Tells whether any event comes within the time given.</summary>
        public bool Any(int milliseconds) => this.items.TryTake(out _, milliseconds);
    }

    /// <summary>
    /// NCK alarm and message subscriptions, cyclic and polling, against the stand-in on 127.0.0.41.
    /// </summary>
    public class NckEventTests : IDisposable
    {
        private const string Address = "127.0.0.41";

        private readonly StandInDevice device;

        public NckEventTests()
        {
            this.device = new StandInDevice(IPAddress.Parse(Address));
            this.device.Start();
        }

        public void Dispose() => this.device.Dispose();

        [Fact]
        public void AlarmsAndMessagesComeAndGoUntilUnsubscribed()
        {
            using NckDeviceConnection connection = new SinumerikDevice(Address).CreateConnection();
            connection.Open();
            connection.Connect();

            var alarmAddress = new NckAddress(NckAreas.Nck.Module(NckModuleType.SequencedAlarms), new NckRange(1, 0, 1, 1));
            var messageAddress = new NckAddress(NckAreas.Channel.Module(NckModuleType.PartProgramInformation), new NckRange(1, 1, 1, 1));
            var events = new EventSink<NckEvent>();
            using var alarms = (NckEventSubscription)connection.CreateSubscription(alarmAddress, NckSubscriptionMode.Cyclic);
            using var messages = (NckEventSubscription)connection.CreateSubscription(messageAddress, NckSubscriptionMode.Polling);
            foreach (NckEventSubscription subscription in new[] { alarms, messages })
            {
                subscription.PublishingInterval = 50;
                subscription.ApplyChanges();
                subscription.EventReceived += (sender, e) => events.Add(e.Event);
            }

            int instance = this.device.RaiseNcAlarm(10208, "1");
            NckEvent raised = events.Next(e => e is NckAlarm);
            Assert.Equal(10208, raised.EventId);
            Assert.Equal(instance, raised.InstanceId);
            Assert.Equal(NckEventState.Created, raised.State);
            Assert.Equal("1", raised.Parameters.First());

            this.device.ShowNcMessage(1, "Insert tool 3");
            NckEvent shown = events.Next(e => e is NckMessage);
            Assert.Equal("Insert tool 3", shown.Message);
            Assert.Equal(NckEventState.Created, shown.State);

            this.device.ClearNcAlarm(10208);
            NckEvent cleared = events.Next(e => e is NckAlarm);
            Assert.Same(raised, cleared);
            Assert.Equal(NckEventState.Deleted, cleared.State);

            this.device.ClearNcMessage(1);
            Assert.Equal(NckEventState.Deleted, events.Next(e => e is NckMessage).State);

            alarms.Unsubscribe();
            messages.Unsubscribe();
            this.device.RaiseNcAlarm(3000);
            Assert.False(events.Any(300));
        }
    }

    /// <summary>
    /// PLC alarm and message subscription against the stand-in on 127.0.0.42.
    /// </summary>
    public class PlcEventTests : IDisposable
    {
        private const string Address = "127.0.0.42";

        private readonly StandInDevice device;

        public PlcEventTests()
        {
            this.device = new StandInDevice(IPAddress.Parse(Address));
            this.device.Start();
        }

        public void Dispose() => this.device.Dispose();

        [Fact]
        public void PlcAlarmsAndMessagesComeAndGoUntilUnsubscribed()
        {
            using PlcDeviceConnection connection = new SimaticDevice(Address).CreateConnection();
            connection.Open();
            connection.Connect();

            var events = new EventSink<PlcEvent>();
            using PlcEventSubscription subscription = connection.CreateSubscription(PlcSubscriptionMode.Polling);
            subscription.PublishingInterval = 50;
            subscription.ApplyChanges();
            subscription.EventReceived += (sender, e) => events.Add(e.Event);

            this.device.RaisePlcAlarm(700001);
            PlcEvent alarm = events.Next(e => e.EventId == 700001);
            Assert.IsType<PlcAlarm>(alarm);
            Assert.Equal(PlcEventState.Created, alarm.State);

            this.device.RaisePlcAlarm(700040);
            Assert.IsType<PlcMessage>(events.Next(e => e.EventId == 700040));

            this.device.ClearPlcAlarm(700001);
            PlcEvent cleared = events.Next(e => e.EventId == 700001);
            Assert.Same(alarm, cleared);
            Assert.Equal(PlcEventState.Deleted, cleared.State);

            subscription.Unsubscribe();
            this.device.ClearPlcAlarm(700040);
            Assert.False(events.Any(300));
        }
    }

    /// <summary>
    /// NCU events (NC and PLC merged) with the texts of a loaded message file, against the stand-in on 127.0.0.43.
    /// </summary>
    public class NcuEventTests : IDisposable
    {
        private const string Address = "127.0.0.43";

        private readonly StandInDevice device;

        private readonly string messageFile;

        public NcuEventTests()
        {
            this.device = new StandInDevice(IPAddress.Parse(Address));
            this.device.Start();
            this.messageFile = Path.Combine(Path.GetTempPath(), "NcuEventTests." + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(this.messageFile, new[]
            {
                "# test texts",
                "10208 \"Channel %1 continue program with NC start\"",
                "700001 \"Door of area %1 open\"",
            });
        }

        public void Dispose()
        {
            this.device.Dispose();
            File.Delete(this.messageFile);
        }

        [Fact]
        public void MergedEventsCarryTheLoadedTexts()
        {
            using var client = new SinumerikClient("sinumerik://" + Address);
            client.LoadMessages(this.messageFile);
            Assert.Equal("The file could not be found.", Assert.Throws<FileNotFoundException>(() => client.LoadMessages("no-such-file.txt")).Message);
            client.Connect();

            var events = new EventSink<NcuEvent>();
            using NcuEventSubscription subscription = client.SubscribeEvents((sender, e) => events.Add(e.Event));
            subscription.PublishingInterval = 50;
            subscription.ApplyChanges();

            this.device.RaiseNcAlarm(10208, "1");
            NcuEvent nc = events.Next(e => e.EventId == 10208);
            Assert.IsType<NcuAlarm>(nc);
            Assert.Equal(NcuEventState.Created, nc.State);
            Assert.Equal("Channel 1 continue program with NC start", nc.Message);
            Assert.Equal(NcuEventSource.Nck, nc.Source);

            this.device.RaisePlcAlarm(700001);
            NcuEvent plc = events.Next(e => e.EventId == 700001);
            Assert.Equal(NcuEventSource.Plc, plc.Source);
            Assert.Equal(NcuEventState.Created, plc.State);
            Assert.StartsWith("Door of area", plc.Message);

            this.device.ClearNcAlarm(10208);
            Assert.Equal(NcuEventState.Deleted, events.Next(e => e.EventId == 10208).State);
            this.device.ClearPlcAlarm(700001);
            Assert.Equal(NcuEventState.Deleted, events.Next(e => e.EventId == 700001).State);

            this.device.ShowNcMessage(1, "Tool 5 worn");
            Assert.Equal(NcuEventState.Created, events.Next(e => e is NcuMessage).State);
            this.device.ShowNcMessage(1, "Tool 6 worn");
            NcuEvent gone = events.Next(e => e is NcuMessage);
            Assert.Equal((NcuEventState.Deleted, "Tool 5 worn"), (gone.State, gone.Message));
            NcuEvent shown = events.Next(e => e is NcuMessage);
            Assert.Equal((NcuEventState.Created, "Tool 6 worn"), (shown.State, shown.Message));
            this.device.ClearNcMessage(1);
            NcuEvent cleared = events.Next(e => e is NcuMessage);
            Assert.Equal((NcuEventState.Deleted, "Tool 6 worn"), (cleared.State, cleared.Message));

            subscription.Unsubscribe();
            this.device.RaiseNcAlarm(3000);
            Assert.False(events.Any(300));
        }
    }

    /// <summary>
    /// The rules the events rest on: PLC alarm numbers and their bits, alarm or message, state changes, text placeholders.
    /// </summary>
    public class EventRuleTests
    {
        [Theory]
        [InlineData(510000, 0)]
        [InlineData(510131, (2 * 8) + 31)]
        [InlineData(520000, 18 * 8)]
        [InlineData(600100, 144 * 8)]
        [InlineData(601815, (178 * 8) + 15)]
        [InlineData(700000, 180 * 8)]
        [InlineData(703163, (180 + (31 * 8)) * 8 + 63)]
        public void PlcAlarmNumbersMapToTheirBitInDb2(long eventId, int bitOffset)
        {
            Assert.Equal(bitOffset, PlcAlarmSubscription.GetBitOffset(eventId));
            Assert.Equal(eventId, PlcAlarmSubscription.GetEventId(bitOffset));
        }

        [Fact]
        public void NumbersWithoutABitAreRefused()
        {
            Assert.Equal(-1, PlcAlarmSubscription.GetBitOffset(700064));
            Assert.Equal(-1, PlcAlarmSubscription.GetBitOffset(3000));
            Assert.Equal(-1, PlcAlarmSubscription.GetEventId(PlcAlarmSubscription.AlarmBlockLength * 8));
        }

        [Fact]
        public void PrimaryNumbersAreAlarmsAndSecondaryOnesMessages()
        {
            Assert.IsType<PlcAlarm>(PlcAlarmSubscription.CreateEvent(700000, DateTime.Now));
            Assert.IsType<PlcMessage>(PlcAlarmSubscription.CreateEvent(700032, DateTime.Now));
            Assert.IsType<PlcMessage>(PlcAlarmSubscription.CreateEvent(600108, DateTime.Now));
            Assert.IsType<PlcAlarm>(PlcAlarmSubscription.CreateEvent(600100, DateTime.Now));
            Assert.IsType<PlcAlarm>(PlcAlarmSubscription.CreateEvent(700270, DateTime.Now));
            Assert.IsType<PlcMessage>(PlcAlarmSubscription.CreateEvent(510308, DateTime.Now));
        }

        [Fact]
        public void A_PlcEventIsDeletedOnceAndTellsItsStateChange()
        {
            PlcEvent item = PlcAlarmSubscription.CreateEvent(700000, DateTime.Now);
            var changes = new System.Collections.Generic.List<(PlcEventState, PlcEventState)>();
            item.StateChanged += (sender, e) => changes.Add((e.OldState, e.NewState));

            item.Delete();
            item.Delete();

            Assert.Equal(PlcEventState.Deleted, item.State);
            Assert.Equal(new[] { (PlcEventState.Created, PlcEventState.Deleted) }, changes);
        }

        [Fact]
        public void NckRecordsGoneFromTheListAreDeleted()
        {
            var first = new ArchiveHeader(10208, 1, 1, new DateTime(2026, 12, 10, 8, 30, 15, 120), new object[] { "1" });
            var second = new ArchiveHeader(3000, 2, 1, DateTime.MinValue, null);
            Assert.Equal(10208u, ArchiveHeader.Parse(first.ToBytes(), 0).GetPayload());
            Assert.Equal(new DateTime(2026, 12, 10, 8, 30, 15, 120), ArchiveHeader.Parse(first.ToBytes(), 0).Timestamp());
            Assert.Null(NckAlarm.FromAlarmData(new ArchiveHeader(0, 0, 0, DateTime.MinValue, null)));
            Assert.Equal(NckEventState.Deleted, NckAlarm.FromAlarmData(new ArchiveHeader(3000, 2, 2, DateTime.MinValue, null)).State);
            Assert.Null(NckMessage.FromSource(MessageSource.Parse(new byte[64])));
        }

        [Fact]
        public void NcuEventGoesCreatedAcknowledgedDeletedAndTellsEachChange()
        {
            var tracked = new NcuAlarm(700001, 700001, NcuEventState.Created, DateTime.MinValue, DateTime.UtcNow, "Door open", Array.Empty<object>());
            var changes = new System.Collections.Generic.List<(NcuEventState, NcuEventState)>();
            tracked.StateChanged += (sender, e) => changes.Add((e.OldState, e.NewState));

            tracked.CopyFrom(new NcuAlarm(700001, 700001, NcuEventState.Acknowledged, DateTime.MinValue, DateTime.UtcNow, "Door open", Array.Empty<object>()));
            tracked.MarkDeleted();
            tracked.MarkDeleted();

            Assert.Equal(
                new[] { (NcuEventState.Created, NcuEventState.Acknowledged), (NcuEventState.Acknowledged, NcuEventState.Deleted) },
                changes);
            Assert.Equal(NcuEventSource.Plc, tracked.Source);
            Assert.Equal(NcuEventSource.Nck, new NcuAlarm(10208, 1, NcuEventState.Created, DateTime.MinValue, DateTime.UtcNow, null, Array.Empty<object>()).Source);
        }

        [Fact]
        public void ReactionsOfAMessageFileLineReachTheEvent()
        {
            NcuEventMessageCatalog.Parse(new[] { "27099 \"Test stop\" | actions=AlarmDisplay,FeedStop; clearance=Reset" }, CultureInfo.InvariantCulture);

            var alarm = new NcuAlarm(27099, 1, NcuEventState.Created, DateTime.MinValue, DateTime.UtcNow, null, Array.Empty<object>());

            Assert.Equal(NcuEventActions.AlarmDisplay | NcuEventActions.FeedStop, alarm.Actions);
            Assert.Equal(NcuEventClearance.Reset, alarm.Clearance);
        }

        [Fact]
        public void MessageTextPlaceholdersTakeParametersAndIdentifierParts()
        {
            NcuEventMessageCatalog catalog = NcuEventMessageCatalog.Parse(
                new[]
                {
                    "10208 \"Channel %1 continue program with NC start\"",
                    "20000 \"Channel %1 axis %2 reference cam not reached\"",
                    "700001 Door {0} open",
                },
                CultureInfo.InvariantCulture);

            Assert.Equal("Channel 1 continue program with NC start", catalog.GetMessage(new NcuEventId(10208), "1"));
            Assert.Equal("Channel 2 axis X1 reference cam not reached", catalog.GetMessage(new NcuEventId(20000), "2", "X1"));
            Assert.Equal("Channel ? axis ? reference cam not reached", catalog.GetMessage(new NcuEventId(20000)));
            Assert.Equal("Door 3 open", catalog.GetMessage(new NcuEventId(700001), 3));
            Assert.Null(catalog.GetMessage(new NcuEventId(4711)));
        }
    }
}
