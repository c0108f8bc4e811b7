/// <summary>
/// A FrameHeader subclass whose constructor calls Kind and Mode with fixed values.
/// </summary>
internal sealed class ConfiguredComponent : FrameHeader
{
    public ConfiguredComponent()
    {
        Kind((ConfigItemKind)17);
        Mode((ConfigFlag)4);
    }
}
