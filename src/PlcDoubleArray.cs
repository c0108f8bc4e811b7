/*
 * Represents an array of doubles on a PLC. The constructors either take a PlcDoubleArrayType or
 * build one from an identity and a length, and pass the starting values to the PlcArray base. The
 * core overrides read or write the whole array through a PlcDeviceConnection, wrap one element as
 * a PlcDouble, or rebuild the array at another address.
 */
namespace Simatic.Advanced
{
    using System;

    public class PlcDoubleArray : PlcArray<double, PlcDouble>
    {
        public PlcDoubleArray(PlcDoubleArrayType type)
            : base(type, Array.Empty<double>())
        {
            // Nothing to do
        }

        public PlcDoubleArray(PlcIdentity identity, int length)
            : this(PlcDoubleArrayType.Of(identity, length))
        {
            // Nothing to do
        }

        /// <summary>
        /// The array type's length comes from values.Length, so the number of values given sets the
        /// array's length.
        /// </summary>
        public PlcDoubleArray(PlcIdentity identity, params double[] values)
            : this(PlcDoubleArrayType.Of(identity, values.Length), values)
        {
            // Nothing to do
        }

        public PlcDoubleArray(PlcDoubleArrayType type, params double[] values)
            : base(type, values)
        {
            // Nothing to do
        }

        public PlcDoubleArray(PlcIdentity identity, PlcName name, int length)
            : base(PlcDoubleArrayType.Of(identity, length), name, Array.Empty<double>())
        {
            // Nothing to do
        }

        public PlcDoubleArray(PlcIdentity identity, PlcName name, params double[] values)
            : base(PlcDoubleArrayType.Of(identity, values.Length), name, values)
        {
            // Nothing to do
        }

        public PlcDoubleArray(PlcDoubleArrayType type, PlcName name, params double[] values)
            : base(type, name, values)
        {
            // Nothing to do
        }

        protected override PlcDouble GetElementCore(int index)
        {
            PlcDoubleType type = (PlcDoubleType)Type.GetElementType(index);
            // The element name is the array name plus the index, so index 2 of an array named Data
            // gives "Data[2]".
            string name = $"{Name}[{index}]";

            return new PlcDouble(type, name, this[index]);
        }

        protected override double[] GetValueCore(PlcDeviceConnection connection)
        {
            double[] values = connection.ReadDouble((PlcDoubleArrayType)Type);
            double[] dest = Value;
            // Only the overlapping part is copied. If the connection returns 5 values and Value
            // holds 3, only the first 3 are copied. A shorter read leaves the later entries of
            // Value unchanged.
            Array.Copy(values, dest, Math.Min(values.Length, dest.Length));

            return Value;
        }

        protected override IPlcValue RelocateCore(PlcAddress address)
        {
            // A clone of the values is passed, so the new array does not share the array returned
            // by Value.
            return new PlcDoubleArray(address, Name, (double[])Value.Clone());
        }

        protected override void SetValueCore(PlcDeviceConnection connection, double[] value)
        {
            connection.WriteDouble((PlcDoubleArrayType)Type, value);
            double[] dest = Value;
            // The values are written to the device first and then copied into Value, using the
            // same shorter-length rule as GetValueCore.
            Array.Copy(value, dest, Math.Min(value.Length, dest.Length));
        }
    }
}
