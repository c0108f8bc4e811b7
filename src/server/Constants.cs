internal sealed class Constants
{
	public static readonly int One = 1;
}
