/*
 * Represents a single double value bound to a device variable. The constructors resolve a
 * NckDoubleType from an identity when needed and default the value to 0.0, and the core overrides
 * move the value through a device connection and keep the cached Value in step.
 */
namespace Sinumerik.Advanced;

public class NckDouble : NckValue<double>
{
    public NckDouble(NckIdentity identity)
        : this(identity, 0.0)
    {
    }

    public NckDouble(NckDoubleType type)
        : this(type, 0.0)
    {
    }

    public NckDouble(NckIdentity identity, double value)
        : this(NckDoubleType.Of(identity), value)
    {
    }

    public NckDouble(NckDoubleType type, double value)
        : base(type, value)
    {
    }

    public NckDouble(NckIdentity identity, NckName name)
        : this(identity, name, 0.0)
    {
    }

    public NckDouble(NckDoubleType type, NckName name)
        : this(type, name, 0.0)
    {
    }

    public NckDouble(NckIdentity identity, NckName name, double value)
        : this(NckDoubleType.Of(identity), name, value)
    {
    }

    public NckDouble(NckDoubleType type, NckName name, double value)
        : base(type, name, value)
    {
    }

    protected override double GetValueCore(NckDeviceConnection connection)
    {
        Value = connection.ReadDouble((NckDoubleType)Type);
        return Value;
    }

    /// <summary>
    /// Value is updated only after WriteDouble returns, so a throwing write leaves the cached value
    /// unchanged.
    /// </summary>
    protected override void SetValueCore(NckDeviceConnection connection, double value)
    {
        connection.WriteDouble((NckDoubleType)Type, value);
        Value = value;
    }
}
