/// <summary>
/// One S7 data item of an item list reply (see <see cref="SubItemRecord" /> for the layout).
/// </summary>
internal sealed class ItemRecord : SubItemRecord
{
}
