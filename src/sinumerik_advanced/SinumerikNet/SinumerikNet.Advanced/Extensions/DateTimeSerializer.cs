/*
 * Singleton encoder that, when T is DateTime, decodes an eight-byte timestamp and otherwise hands
 * every call to SerializerBase. The first six bytes give year, month, day, hour, minute and
 * second, each read through the default int encoder at successive offsets. The last two bytes hold
 * milliseconds as three four-bit digits.
 */
using System;

internal sealed class DateTimeSerializer<T> : SerializerBase<T> where T : new()
{
    private static readonly Encoder<T> instance;

    /// <summary>
    /// Runs once per closed type T, so each T gets exactly one shared instance.
    /// </summary>
    static DateTimeSerializer()
    {
        DateTimeSerializer<T>.instance = new DateTimeSerializer<T>();
    }

    private DateTimeSerializer()
    {
    }

    public static Encoder<T> GetInstance()
    {
        return DateTimeSerializer<T>.instance;
    }

    public override string GetStorageName()
    {
        return StringTable.GetString(-305502609) + typeof(T).Name;
    }

    public override int GetSize(T value)
    {
        // Tests the runtime value, not T, so a boxed DateTime reports 8 bytes.
        if ((object)value is DateTime)
        {
            return 8;
        }
        return base.GetSize(value);
    }

    public override T ReadValue(byte[] data)
    {
        if (typeof(T) == typeof(DateTime))
        {
            return ReadValueAt(data, 0);
        }
        return base.ReadValue(data);
    }

    public override T ReadValueAt(byte[] data, int offset)
    {
        if (typeof(T) == typeof(DateTime))
        {
            Encoder<int> intEncoder = SerializerBase<int>.GetDefault();
            int year = intEncoder.ReadValueAt(data, offset);
            // Two-digit year window: a raw 23 becomes 2023, 89 becomes 2089, and 90 becomes 1990.
            if (year < 90)
            {
                year += 2000;
            }
            else
            {
                year += 1900;
            }
            int month = intEncoder.ReadValueAt(data, offset + 1);
            int day = intEncoder.ReadValueAt(data, offset + 2);
            int hour = intEncoder.ReadValueAt(data, offset + 3);
            int minute = intEncoder.ReadValueAt(data, offset + 4);
            int second = intEncoder.ReadValueAt(data, offset + 5);
            // For data[offset+6] = 0x12 and data[offset+7] = 0x30, this gives hundreds 100, tens
            // 20 and ones 3, so 123 ms. The low nibble of the last byte is not read.
            int hundreds = ((data[offset + 6] & 240) >> 4) * 100;
            int tens = (data[offset + 6] & 15) * 10;
            int ones = (data[offset + 7] & 240) >> 4;
            int millisecond = hundreds + tens + ones;
            if (year == 0)
            {
                year = 1;
            }
            // DateTime rejects month or day 0, so an all-zero date is raised to the first of
            // January.
            if (month == 0)
            {
                month = 1;
            }
            if (day == 0)
            {
                day = 1;
            }
            // Out-of-range parts, such as hour 24 or nibbles above 9 that push milliseconds past
            // 999, make this constructor throw ArgumentOutOfRangeException.
            return (T)(object)new DateTime(year, month, day, hour, minute, second, millisecond);
        }
        return base.ReadValueAt(data, offset);
    }
}
