using System;
using System.ComponentModel;
using System.Linq;
using Sinumerik.Advanced;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    public class NckTypesTests
    {
        private const string GudText =
            "%_N_SGUD_DEF\n" +
            ";$PATH=/_N_DEF_DIR\n" +
            "DEF NCK INT counter\n" +
            "DEF NCK REAL speeds[3]\n" +
            "DEF NCK STRING[16] label\n" +
            "DEF NCK SYNR BOOL flag = 1 ; a comment\n" +
            "DEF NCK AXIS hidden\n" +
            "M30\n" +
            "DEF NCK INT afterEnd\n";

        private const string NskText =
            "; links of a test machine\n" +
            "NSKLINK('/Nck/Test/speed', 200, '0 1 5 1 7F#* 15 0 1', 10)\n" +
            "not a link at all\n" +
            "NSKLINK('/Channel/Test/partName', 200, '2 1 6 1 7F#* -20 0 1', 10)\n";

        // GUD definitions, NSK links and the device's default set become typed variables.
        [Fact]
        public void DefinitionFilesBecomeTypedVariables()
        {
            DefFile def = DefFile.Parse(GudText);
            Assert.Equal(NckModuleType.SystemGlobalUserData, def.ModuleType);
            Assert.Equal(5, def.Items.Count);
            Assert.Equal(NckPreRunStop.Read, def.Items[3].PreRunStop);

            NckType[] types = def.CreateTypes().ToArray();
            Assert.Equal(4, types.Length);
            Assert.IsType<NckInt32Type>(types[0]);
            Assert.Equal("counter", types[0].Name.Value);
            Assert.Equal(new NckRange(1, 1), types[0].Address.Range);
            Assert.Equal(NckModuleType.SystemGlobalUserData, types[0].Address.Module.Type);
            Assert.Equal(3, types[1].Length);
            Assert.Equal(typeof(double[]), types[1].FrameworkType);
            Assert.Equal(new NckRange(1, 2, 2), types[1][2].Address.Range);
            Assert.IsType<NckStringType>(types[2]);
            Assert.Equal(16, types[2].Length);
            Assert.IsType<NckBooleanType>(types[3]);

            NskFile nsk = NskFile.Parse(NskText);
            Assert.Equal(2, nsk.Links.Count);
            NskLink speed = nsk.Links[0];
            Assert.Equal(NckTypeCode.Double, speed.DataFormat);
            Assert.Equal(NckTypeEndianness.BigEndian, speed.DataEndianness);
            Assert.Equal(NckAreas.Nck, speed.Token.Area);
            Assert.Equal(5, speed.Token.Column);
            Assert.Equal(NckModuleType.StateData, speed.Token.Module.Type);
            INckValue speedValue = speed.CreateValue();
            Assert.IsType<NckDouble>(speedValue);
            Assert.Equal(NckTypeEndianness.BigEndian, speedValue.Type.TypeEndianness);
            INckValue partName = nsk.Links[1].CreateValue();
            Assert.IsType<NckString>(partName);
            Assert.Equal(20, partName.Type.Length);

            var device = new SinumerikDevice();
            Assert.True(device.Types.Contains((NckName)"/Nck/State/sysTimeUdword"));
            Assert.IsType<NckUInt32Type>(device.Types[(NckName)"/Nck/State/sysTimeUdword"]);
            Assert.True(device.Values.Contains((NckName)"sysTimeUdword"));

            device.LoadVariables(DefFile.Parse("%_N_UGUD_DEF\nDEF CHAN STRING[32] PROGNAME\nDEF CHAN INT partCount\n"));
            Assert.True(device.Types.Contains((NckName)"partCount"));
            Assert.True(device.Values.Contains((NckName)"partCount"));
        }

        // Names, addresses, ranges and tokens are parsed and formatted back.
        [Fact]
        public void NamesAndAddressesRoundTrip()
        {
            NckVariableAddress address = NckVariableAddress.Parse("/Channel/Parameter/R[u1,3]");
            Assert.Equal("R", address.Name.Value);
            Assert.Equal(1, address.Range.Unit);
            Assert.Equal(3, address.Range.Line);
            Assert.Equal(-1, address.Range.Count);
            Assert.Equal("/Channel/Parameter/R[u1,3]", address.ToString());
            var rebuilt = new NckVariableAddress(address.Name, address.Range);
            Assert.Equal("/Channel/Parameter/R[U1.3]", rebuilt.ToString());
            NckVariableAddress reparsed = NckVariableAddress.Parse(rebuilt.ToString());
            Assert.Equal(address.Range, reparsed.Range);
            Assert.Equal(address.Name.Value, reparsed.Name.Value);

            NckVariableName name = NckVariableName.Parse("/Nck/State/sysTimeUdword");
            Assert.Equal("sysTimeUdword", name.Value);
            Assert.Equal(NckAreas.Nck, name.Module.Area);

            NckRange range = NckRange.Parse("[u2,c3,5,#4]");
            Assert.Equal(new NckRange(2, 3, 5, 4), range);
            Assert.Equal("[U2.C3.5.8]", range.ToString());
            Assert.Equal(range, NckRange.Parse(range.ToString()));
            NckRange bit = NckRange.Parse("[U1.C2.3.4.5]");
            Assert.Equal(4, bit.Bit);
            Assert.Equal(3, bit.Count);

            NckToken token = NckToken.Parse("2 1 4 1 15");
            Assert.Equal(NckAreas.Channel, token.Area);
            Assert.Equal(1, token.Unit);
            Assert.Equal(4, token.Column);
            Assert.Equal(1, token.Line);
            Assert.Equal(NckModuleType.ArithmeticParameters, token.Module.Type);
            Assert.Equal("2 1 4 1 15", new NckToken(NckAreas.Channel, 1, 4, 1, NckModuleType.ArithmeticParameters).ToString());

            Assert.IsType<NckVariableAddress>((NckIdentity)"/Channel/Parameter/R[u1,3]");
            Assert.IsType<NckVariableName>((NckIdentity)"/Nck/State/sysTimeUdword");
            Assert.IsType<NckToken>((NckIdentity)"2 1 4 1 15");
            Assert.IsType<NckName>((NckIdentity)"counter");
        }

        // Value objects hold, defer and report values; types encode and decode in both byte orders.
        [Fact]
        public void ValuesAndTypesEncodeAndDecode()
        {
            NckToken token = NckToken.Parse("0 1 7 1 7F");
            var value = new NckInt16(NckInt16Type.Of(token, NckTypeEndianness.BigEndian), (NckName)"speed");
            short seenOld = -1, seenNew = -1;
            value.Changed += (sender, e) => { seenOld = e.OldValue; seenNew = e.NewValue; };
            value.Value = 5;
            Assert.Equal((0, 5), (seenOld, seenNew));
            ((ISupportInitialize)value).BeginInit();
            value.Value = 7;
            Assert.Equal(5, seenNew);
            ((ISupportInitialize)value).EndInit();
            Assert.Equal((5, 7), (seenOld, seenNew));
            Assert.Equal((object)(short)7, ((INckValue)value).Value);

            Assert.Equal(new byte[] { 0x12, 0x34 }, value.Type.GetData((short)0x1234));
            Assert.Equal(new byte[] { 0x34, 0x12 }, NckInt16Type.Of(token).GetData((short)0x1234));
            Assert.Equal((short)0x1234, value.Type.GetValue(new byte[] { 0x12, 0x34 }));

            foreach (NckTypeEndianness order in new[] { NckTypeEndianness.LittleEndian, NckTypeEndianness.BigEndian })
            {
                NckType real = NckDoubleType.Of(token, order);
                Assert.Equal(-12.5, real.GetValue(real.GetData(-12.5)));
                NckType floats = NckFloatArrayType.Of(token, order, 3);
                Assert.Equal(new[] { 1.5f, -2f, 3f }, floats.GetValue(floats.GetData(new[] { 1.5f, -2f, 3f })));
                NckType matrix = NckInt32MatrixType.Of(token, order, 2, 3);
                var cells = new int[,] { { 1, 2, 3 }, { 4, 5, -6 } };
                Assert.Equal(24, matrix.GetData(cells).Length);
                Assert.Equal(cells, matrix.GetValue(matrix.GetData(cells)));
            }
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, NckUInt32Type.Of(token, NckTypeEndianness.BigEndian).GetData(1u));

            NckStringType text = NckStringType.Of(token, 8);
            Assert.Equal("abc", text.GetValue(text.GetData("abc")));
            Assert.Equal(4, new NckValue(text, (object)"abc").As(4));
            Assert.Equal(DayOfWeek.Friday, new NckValue(NckDoubleType.Of(token), 2.5).As(DayOfWeek.Friday));
        }

        [Fact]
        public void MalformedNamesAndDefinitionsAreRefused()
        {
            Assert.Throws<FormatException>(() => NckVariableName.Parse("/Nck/State"));
            Assert.Throws<FormatException>(() => NckVariableAddress.Parse("/Channel/Parameter/R[u1,3"));
            Assert.Throws<FormatException>(() => NckRange.Parse("[u40,1]"));
            Assert.Throws<FormatException>(() => NckToken.Parse("2 32 4 1 15"));
            Assert.Throws<FormatException>(() => DefItem.Parse("DEF NCK WHATEVER x"));
            Assert.Throws<FormatException>(() => DefItem.Parse("DEF NCK INT[4] x"));
            Assert.Throws<FormatException>(() => NskLink.Parse("NSKLINK('/Nck/State/x', 200, '0 1 1 1 7F#* 21 0 1', 10)"));
            Assert.ThrowsAny<ArgumentException>(() => NckStringType.Of(300));
            Assert.ThrowsAny<ArgumentException>(() => NckInt16Type.Of((NckIdentity)"x").GetData(1.5));
        }

        [Fact]
        public void GudArraysAreNumberedByColumnAndHiddenTypesAreSkipped()
        {
            DefFile def = DefFile.Parse("%_N_MGUD_DEF\nDEF NCK INT a\nDEF NCK FRAME f\nDEF NCK REAL m[2,3]\nM30\n");
            Assert.Equal(NckModuleType.ManufacturerGlobalUserData, def.ModuleType);
            NckType[] types = def.CreateTypes().ToArray();
            Assert.Equal(2, types.Length);
            Assert.IsType<NckDoubleMatrixType>(types[1]);
            Assert.Equal(new NckRange(1, 3, 1), types[1].Address.Range);
            Assert.Equal(6, types[1].Length);
            Assert.Equal(2, types[1].Rank);
        }
    }
}
