// STAND-IN: the alarm and message part of the stand-in device (see StandInDevice.cs). A test or the console raises and
// clears alarms and messages; the device keeps them where a controller shows them, and the reads answer what it keeps:
//  - NC alarms: the alarm list (area N, unit 1, column 0, module 0x77 "SALA", one record a line from line 1). A record is
//    68 bytes, big-endian: alarm number (4), instance (4), state (2: 1 = raised), reserved (2), time stamp as
//    DATE_AND_TIME (8, BCD), four parameters of 12 ASCII bytes each, zero padded. A line after the last alarm is all zero.
//  - NC messages: the part program message (MSG) of a channel (area C, unit = channel, column 1, line 1, module 0x7D
//    "SPARP"): 64 ASCII bytes, zero padded; all zero when no message is shown.
//  - PLC alarms and messages: one bit each in DB2 (the alarm data block of a SINUMERIK PLC, 436 bytes): channel c (1..8)
//    at byte (c-1)*18, its numbers 5c0000 + 0..15, 5c0100 + 0..31, 5c0200 + 0..31, 5c0300, 5c1100, 5c1200, 5c1300 + 0..15;
//    axis a (1..18) at byte 144 + (a-1)*2, numbers 600000 + a*100 + 0..15; user area k (0..31) at byte 180 + k*8,
//    numbers 700000 + k*100 + 0..63. Bit i of a group is bit i%8 of the group's byte i/8.
using System;
using System.Collections.Generic;
using System.Text;

namespace DeviceStandIn
{
    public sealed partial class StandInDevice
    {
        /// <summary>The data block that holds the PLC alarm and message bits.</summary>
        public const int PlcAlarmBlock = 2;

        /// <summary>The length of <see cref="PlcAlarmBlock"/> in bytes.</summary>
        public const int PlcAlarmBlockLength = 436;

        private const int NcAlarmRecordSize = 68;
        private const int NcMessageSize = 64;
        private const int ModuleAlarmList = 0x77;
        private const int ModulePartProgramInformation = 0x7D;

        private readonly List<byte[]> ncAlarms = new List<byte[]>();
        private int ncAlarmLines;
        private int ncAlarmInstance;

        // The device starts as a controller does: an empty NC alarm list, no message shown in channel 1, and the PLC's
        // alarm data block with every bit clear.
        private void HoldEmptyEventLists()
        {
            lock (this.sync)
            {
                this.StoreNcAlarms();
                this.ncVariables[(2, 1, 1, ModulePartProgramInformation, 1)] = new byte[NcMessageSize];
                this.CreateDataBlock(PlcAlarmBlock, PlcAlarmBlockLength);
            }
        }

        /// <summary>
        /// Raises an NC alarm: appends it to the alarm list.
        /// </summary>
        /// <returns>The instance number of the alarm.</returns>
        public int RaiseNcAlarm(int number, params string[] parameters)
        {
            if (number <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(number));
            }
            lock (this.sync)
            {
                int instance = ++this.ncAlarmInstance;
                byte[] record = new byte[NcAlarmRecordSize];
                PutUInt32(record, 0, (uint)number);
                PutUInt32(record, 4, (uint)instance);
                record[9] = 1;
                Array.Copy(EncodeClock(DateTime.Now + this.clockOffset), 2, record, 12, 8);
                for (int i = 0; parameters != null && i < parameters.Length && i < 4; i++)
                {
                    byte[] text = Encoding.ASCII.GetBytes(parameters[i] ?? string.Empty);
                    Array.Copy(text, 0, record, 20 + (i * 12), Math.Min(text.Length, 12));
                }
                this.ncAlarms.Add(record);
                this.StoreNcAlarms();
                return instance;
            }
        }

        /// <summary>
        /// Clears the NC alarm of the number given (its oldest instance): removes it from the alarm list.
        /// </summary>
        /// <returns>Whether such an alarm was active.</returns>
        public bool ClearNcAlarm(int number)
        {
            lock (this.sync)
            {
                int index = this.ncAlarms.FindIndex(record => BigEndian(record, 0) == (number >> 16) && BigEndian(record, 2) == (number & 0xFFFF));
                if (index < 0)
                {
                    return false;
                }
                this.ncAlarms.RemoveAt(index);
                this.StoreNcAlarms();
                return true;
            }
        }

        /// <summary>Shows a part program message in the channel given (it replaces the one shown).</summary>
        public void ShowNcMessage(int channel, string text)
        {
            byte[] message = new byte[NcMessageSize];
            byte[] bytes = Encoding.ASCII.GetBytes(text ?? string.Empty);
            Array.Copy(bytes, message, Math.Min(bytes.Length, NcMessageSize));
            lock (this.sync)
            {
                this.ncVariables[(2, channel, 1, ModulePartProgramInformation, 1)] = message;
            }
        }

        /// <summary>Clears the part program message of the channel given.</summary>
        public void ClearNcMessage(int channel)
        {
            this.ShowNcMessage(channel, null);
        }

        /// <summary>Raises a PLC alarm or message: sets its bit in DB2.</summary>
        public void RaisePlcAlarm(int number)
        {
            this.SetPlcAlarmBit(number, true);
        }

        /// <summary>Clears a PLC alarm or message: resets its bit in DB2.</summary>
        public void ClearPlcAlarm(int number)
        {
            this.SetPlcAlarmBit(number, false);
        }

        private void SetPlcAlarmBit(int number, bool value)
        {
            int offset = PlcAlarmBitOffset(number);
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(number), number, "The number has no bit in DB2.");
            }
            lock (this.sync)
            {
                if (!this.plcAreas.TryGetValue((AreaDataBlock, PlcAlarmBlock), out byte[] block) || block.Length < PlcAlarmBlockLength)
                {
                    this.CreateDataBlock(PlcAlarmBlock, PlcAlarmBlockLength);
                    block = this.plcAreas[(AreaDataBlock, PlcAlarmBlock)];
                }
                byte mask = (byte)(1 << (offset % 8));
                block[offset / 8] = value ? (byte)(block[offset / 8] | mask) : (byte)(block[offset / 8] & ~mask);
            }
        }

        // The bit offset in DB2 of a PLC alarm number, or -1.
        private static int PlcAlarmBitOffset(int number)
        {
            int group = number / 100;
            int bit = number % 100;
            if (number >= 510000 && number < 590000)
            {
                int channel = (number / 10000) - 50;
                int[] starts = { 0, 1, 2, 3, 11, 12, 13 };
                int[] bytes = { 0, 2, 6, 10, 12, 14, 16 };
                int[] sizes = { 16, 32, 32, 16, 16, 16, 16 };
                int index = Array.IndexOf(starts, group % 100);
                return index < 0 || bit >= sizes[index] ? -1 : (((channel - 1) * 18) + bytes[index]) * 8 + bit;
            }
            if (number >= 600100 && number < 601900)
            {
                int axis = group - 6000;
                return bit >= 16 ? -1 : ((144 + ((axis - 1) * 2)) * 8) + bit;
            }
            if (number >= 700000 && number < 703200)
            {
                int area = group - 7000;
                return bit >= 64 ? -1 : ((180 + (area * 8)) * 8) + bit;
            }
            return -1;
        }

        // Writes the alarm list into the NC variable lines; lines no longer used read as an empty record.
        private void StoreNcAlarms()
        {
            int lines = Math.Max(this.ncAlarmLines, this.ncAlarms.Count + 1);
            for (int line = 0; line < lines; line++)
            {
                this.ncVariables[(0, 1, 0, ModuleAlarmList, line + 1)] = line < this.ncAlarms.Count
                    ? (byte[])this.ncAlarms[line].Clone()
                    : new byte[NcAlarmRecordSize];
            }
            this.ncAlarmLines = lines;
        }

        private static void PutUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
