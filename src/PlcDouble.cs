/*
 * A single PLC double value. Every constructor ends in the base constructor, with 0d as the value
 * when none is given; overloads that take a PlcIdentity first turn it into a type with
 * PlcDoubleType.Of. Reads and writes go through the connection and keep the last value in Value.
 */
namespace Simatic.Advanced
{
    public class PlcDouble : PlcValue<double>
    {
        public PlcDouble(PlcIdentity identity)
            : this(identity, 0d)
        {
            // Nothing to do
        }

        public PlcDouble(PlcDoubleType type)
            : this(type, 0d)
        {
            // Nothing to do
        }

        public PlcDouble(PlcIdentity identity, double value)
            : this(PlcDoubleType.Of(identity), value)
        {
            // Nothing to do
        }

        public PlcDouble(PlcDoubleType type, double value)
            : base(type, value)
        {
            // Nothing to do
        }

        public PlcDouble(PlcIdentity identity, PlcName name)
            : this(identity, name, 0d)
        {
            // Nothing to do
        }

        public PlcDouble(PlcDoubleType type, PlcName name)
            : this(type, name, 0d)
        {
            // Nothing to do
        }

        public PlcDouble(PlcIdentity identity, PlcName name, double value)
            : this(PlcDoubleType.Of(identity), name, value)
        {
            // Nothing to do
        }

        public PlcDouble(PlcDoubleType type, PlcName name, double value)
            : base(type, name, value)
        {
            // Nothing to do
        }

        protected override double GetValueCore(PlcDeviceConnection connection)
        {
            // The value read is stored in Value before it is returned, so Value holds the most
            // recent read.
            Value = connection.ReadDouble((PlcDoubleType)Type);

            return Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // Relocation builds a new instance at the given address that keeps this one's name and
            // current value.
            return new PlcDouble(address, Name, Value);
        }

        protected override void SetValueCore(PlcDeviceConnection connection, double value)
        {
            // The write comes first, so if WriteDouble throws, Value keeps its earlier content.
            connection.WriteDouble((PlcDoubleType)Type, value);

            Value = value;
        }
    }
}
