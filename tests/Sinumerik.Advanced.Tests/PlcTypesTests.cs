using System;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    using Simatic.Advanced;

    public class PlcTypesTests
    {
        [Theory]
        [InlineData("DB1.DBW2", "DB1.DBW2", "DB1.DBW2", typeof(PlcWordAddress))]
        [InlineData("db10.dbx4.3", "DB10.DBX4.3", "DB10.DBX4.3", typeof(PlcBitAddress))]
        [InlineData("MW20", "MW20", "MW20", typeof(PlcWordAddress))]
        [InlineData("E0.1", "E0.1", "I0.1", typeof(PlcBitAddress))]
        [InlineData("I0.1", "E0.1", "I0.1", typeof(PlcBitAddress))]
        [InlineData("A1.0", "A1.0", "Q1.0", typeof(PlcBitAddress))]
        [InlineData("Q1.0", "A1.0", "Q1.0", typeof(PlcBitAddress))]
        [InlineData("MB3", "MB3", "MB3", typeof(PlcByteAddress))]
        [InlineData("ED4", "ED4", "ID4", typeof(PlcDWordAddress))]
        [InlineData("T5", "T5", "T5", typeof(PlcByteAddress))]
        [InlineData("Z2", "Z2", "C2", typeof(PlcByteAddress))]
        [InlineData("C2", "Z2", "C2", typeof(PlcByteAddress))]
        [InlineData("PEW256", "PEW256", "PEIW256", typeof(PlcWordAddress))]
        [InlineData("PAW2", "PAW2", "PEQW2", typeof(PlcWordAddress))]
        [InlineData("PIW256", "PEW256", "PEIW256", typeof(PlcWordAddress))]
        [InlineData("FB3", "MB3", "MB3", typeof(PlcByteAddress))]
        public void AddressesParseInGermanAndIecAndFormatBackToTheSameAddress(string text, string german, string iec, Type kind)
        {
            PlcAddress address = PlcAddress.Parse(text);

            Assert.IsType(kind, address);
            Assert.Equal(german, address.ToString());
            Assert.Equal(iec, address.ToString(PlcOperandStandard.IEC));
            Assert.Equal(address, PlcAddress.Parse(german));
            Assert.Equal(address, PlcAddress.Parse(iec));

            PlcOperand operand = PlcOperand.Parse(address.Operand.ToString(PlcOperandStandard.IEC));
            Assert.Equal(address.Operand, operand);
            Assert.Equal(address.Operand, PlcOperand.Parse(operand.ToString(PlcOperandStandard.Siemens)));
        }

        [Theory]
        [InlineData("M0.8")]
        [InlineData("M10")]
        [InlineData("DB1.DBW70000")]
        [InlineData("DBW2")]
        [InlineData("XYZ")]
        [InlineData("")]
        public void MalformedAddressesAreRefused(string text)
        {
            Assert.Throws<FormatException>(() => PlcAddress.Parse(text));
            Assert.False(PlcAddress.TryParse(text, out PlcAddress address));
            Assert.Null(address);
        }

        [Fact]
        public void TextBecomesAnAddressAnOperandOrAName()
        {
            Assert.IsType<PlcWordAddress>((PlcIdentity)"DB1.DBW2");
            Assert.IsType<PlcDataBlockOperand>((PlcIdentity)"DB1");
            Assert.IsType<PlcName>((PlcIdentity)"Motor.Speed");
            Assert.Equal(PlcOperand.DataBlock(7), PlcOperand.Parse("DB7"));
            Assert.Throws<FormatException>(() => PlcOperand.Parse("DB"));
            PlcOperand parsed = PlcOperand.Parse("DB7");
            PlcOperand.Parse("db7");
            Assert.Equal("DB7", parsed.OriginalString);
        }

        [Fact]
        public void ValuesAndTypesDescribeTheirPlcLayout()
        {
            PlcType dint = PlcType.Of<int>("DB1.DBD4");
            Assert.IsType<PlcInt32Type>(dint);
            Assert.Same(dint, PlcType.Of(typeof(int), "DB1.DBD4"));
            Assert.Equal(4, dint.Size);
            Assert.Equal(PlcTypeCode.DInt, dint.TypeCode);

            PlcInt32 count = new PlcInt32("DB1.DBD4", 42);
            object changed = null;
            count.Changed += (sender, e) => changed = e.NewValue;
            count.Value = -7;
            Assert.Equal(-7, changed);
            Assert.Equal(PlcAddress.Parse("DB2.DBD8"), count.Relocate(1, 4).Type.Address);

            PlcReal real = new PlcReal("DB1.DBD8", 1.5f);
            Assert.Equal(1.5f, real.Value);
            Assert.Equal(PlcTypeCode.Real, real.Type.TypeCode);

            PlcString text = new PlcString("DB1.DBB20", "Hello", 3);
            Assert.Equal("Hel", text.Value);
            Assert.Equal(5, text.Type.Size);

            PlcDate date = new PlcDate("DB1.DBW50");
            date.Value = new DateTime(2024, 5, 6, 13, 0, 0);
            Assert.Equal(new DateTime(2024, 5, 6), date.Value);

            DateTime stamp = new DateTime(2024, 5, 6, 13, 14, 15, 123);
            byte[] bcd = PlcDateTime.GetBytes(stamp);
            Assert.Equal(new byte[] { 0x24, 0x05, 0x06, 0x13, 0x14, 0x15, 0x12, 0x32 }, bcd);
            Assert.Equal(stamp, PlcDateTime.GetDateTime(bcd));

            PlcS5Time s5 = new PlcS5Time("DB1.DBW40", TimeSpan.FromSeconds(12));
            Assert.Equal(PlcS5TimeOrigin.OneHundredMilliseconds, s5.Origin);
            Assert.Throws<ArgumentOutOfRangeException>(() => new PlcS5Time("DB1.DBW40", TimeSpan.FromHours(3)));

            PlcTimeOfDay timeOfDay = new PlcTimeOfDay("DB1.DBD56", new TimeSpan(13, 14, 15));
            Assert.Equal(new TimeSpan(13, 14, 15), timeOfDay.Value);

            PlcInt16Array array = new PlcInt16Array("DB1.DBW60", 1, -2, 3);
            Assert.Equal(3, array.Length);
            Assert.Equal(-2, array[1]);
            Assert.Equal(PlcAddress.Parse("DB1.DBW64"), array.GetElement(2).Type.Address);
            Assert.Equal(new short[] { 1, -2, 3 }, array.Relocate(2, 60).Value);
            Assert.Equal(4, new PlcValue("DB1.DBW0", (object)"abc").As(4));

            PlcType bits = PlcType.Of<bool>("DB1.DBX0.0", 12);
            Assert.True(bits.IsArray);
            Assert.Equal(2, bits.Size);
            Assert.Equal(PlcAddress.Parse("DB1.DBX1.3"), bits.EndAddress);

            Assert.IsType<PlcUInt16>(PlcType.Of<ushort>("MW4").CreateValue());
        }

        [Fact]
        public void AValueOfTheWrongTypeIsRefused()
        {
            IPlcValue value = new PlcInt32("DB1.DBD4");

            Assert.Throws<ArgumentException>(() => value.Value = "seven");
            Assert.Equal(0, value.Value);
        }
    }
}
