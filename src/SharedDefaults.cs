/// <summary>
/// Holds two static instances created once at type initialization: a RetryThrottle typed as
/// LicenseStatusResolver, and an IntegerFilterRule over one value. Each getter returns the same
/// object on every call.
/// </summary>
internal sealed class SharedDefaults
{
    public SharedDefaults()
    {
    }

    private static readonly LicenseStatusResolver primary = new RetryThrottle();

    private static readonly IntegerFilterRule secondary = new IntegerFilterRule(new int[]
    {
        2
    });

    public static LicenseStatusResolver GetPrimary()
    {
        return primary;
    }

    public static IntegerFilterRule GetSecondary()
    {
        return secondary;
    }
}
