using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using Sinumerik.Advanced;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void EvaluationLicenceIsInForceAndAnInvalidKeyIsRefused()
        {
            Sinumerik.ILicenseInfo info = Licenser.LicenseInfo;
            Assert.True(info.IsEvaluation);
            Assert.False(info.IsExpired);
            Assert.False(info.IsSupportExpired);
            Assert.NotNull(info.Type);
            Assert.True(Licenser.IsValid());
            Licenser.ThrowIfExpired();

            Assert.Throws<LicenseException>(() => Licenser.LicenseKey = "MFRGGZDFMZTWQ2LKNNWG23TPOBYXE43UOV3HO6DZPIYTEMZUGU3DOOBZ");

            Assert.Null(Licenser.LicenseKey);
            Assert.True(Licenser.LicenseInfo.IsEvaluation);
            Assert.True(Licenser.IsValid());
        }

        [Fact]
        public void RuntimeLimitReachedMakesTheCheckThrowTheRuntimeMessage()
        {
            IntegerMatcher spent = Evaluation(0);
            Assert.Equal(LicenseState.RuntimeExceeded, LicenseStatusResolver.GetStatus(spent));
            Assert.True(spent.IsLicenseExpired());

            Exception failure = spent.ResolveFailure(null, new[] { new LicenseStatusResolver() });
            Assert.IsType<LicenseException>(failure);
            Assert.Equal(LicenseStatusResolver.GetMessage(spent, LicenseState.RuntimeExceeded), failure.Message);

            IntegerMatcher fresh = Evaluation(30);
            Assert.Equal(LicenseState.Valid, LicenseStatusResolver.GetStatus(fresh));
            Assert.Null(fresh.ResolveFailure(null, new[] { new LicenseStatusResolver() }));
        }

        [Fact]
        public void ThrottleChecksForRealOnThe23rdCallAndAfterEachFailure()
        {
            IntegerMatcher unlicensed = new IntegerMatcher(new DataItemBase[] { new NullEntry() });
            RetryThrottle throttle = new RetryThrottle();

            for (int i = 1; i < 23; i++)
            {
                Assert.Equal(LicenseState.Valid, throttle.ResolveStatus(unlicensed));
            }

            Assert.Equal(LicenseState.Invalid, throttle.ResolveStatus(unlicensed));
            Assert.Equal(LicenseState.Invalid, throttle.ResolveStatus(unlicensed));
        }

        [Fact]
        public void FirstLicenceInForceIsActiveAndEvaluationGrantsEveryFeature()
        {
            IntegerMatcher evaluation = new IntegerMatcher(new DataItemBase[] { new NullEntry(), Evaluation(30).GetFeatures()[0] });
            Assert.True(evaluation.ValidLicense);
            Assert.True(evaluation.IsEvaluation());
            Assert.Equal(LicenseState.Valid, new IntegerFilterRule(new[] { 2 }).ResolveStatus(evaluation));
        }

        [Fact]
        public void LicenceContentIsReadFieldByField()
        {
            DateTime issued = new DateTime(2026, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            DateTime expiry = new DateTime(2027, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                writer.Write(42L);
                writer.Write(issued.Ticks);
                writer.Write((byte)1);
                writer.Write(expiry.Ticks);
                writer.Write((byte)9);
                writer.Write((short)120);
                writer.Write((byte)13);
                writer.Write((ushort)3);
                writer.Write((byte)0b110);
                writer.Write((byte)14);
                writer.Write("Licensee");
                writer.Write("ACME");
            }

            LicenseInfo info = LicenseInfo.FromLicenseBytes(new ArraySegment<byte>(stream.ToArray()), out long counter, out DateTime timestamp);

            Assert.Equal(42L, counter);
            Assert.Equal(issued, timestamp);
            Assert.Equal(expiry, info.GetExpiryDate());
            Assert.Equal((short)120, info.GetMaxRuntime());
            Assert.Equal(new[] { false, true, true }, info.GetFeatureFlags());
            Assert.Equal("ACME", info.GetMetadata()["Licensee"]);
            Assert.Null(info.GetIsEvaluation());

            byte[] cut = stream.ToArray().AsSpan(0, 20).ToArray();
            Assert.Throws<EndOfStreamException>(() => LicenseInfo.FromLicenseBytes(new ArraySegment<byte>(cut), out _, out _));
        }

        [Fact]
        public void EvaluationEndsSixMonthsAfterTheStampedBuildDate()
        {
            DateTime stamped = typeof(SinumerikClient).Assembly.GetCustomAttribute<AssemblyBuildInfoAttribute>().BuildDate;
            LicenseInfo terms = LicenseInfo.CreateDefault();
            LicenseRecord.Create<SinumerikClient>(terms);
            Assert.Equal(stamped.AddMonths(6), terms.GetExpiryDate());
        }

        private static IntegerMatcher Evaluation(short minutes)
        {
            LicenseInfo terms = LicenseInfo.CreateDefault();
            terms.SetMaxRuntime(minutes);
            LicenseManager manager = new LicenseManager(Guid.NewGuid(), new byte[] { 1 }, null, new LicenseRecord(terms, DateTime.UtcNow, "evaluation"));
            return new IntegerMatcher(new LicenseEdition(0, "Evaluation", null), typeof(Licenser).Assembly, new DataItemBase[] { manager });
        }
    }
}
