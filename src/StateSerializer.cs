/*
 * Keeps a message's body count and footer count in step while it is read, written or validated.
 * After the base read or validation, the count is copied from body to footer; before the base
 * write, it is copied from footer to body. Two pairings are tried in order: an item container body
 * with a value sink footer, then an item list body with a record list footer. If neither fits,
 * nothing is copied.
 */
using System.IO;
namespace SinumerikNet.Advanced
{
    internal sealed class StateSerializer<TBody, TFooter> : PersistableNode<MessageHeader, TBody, TFooter> where TBody : BaseRecord, new() where TFooter : DataSection, new()
    {
        public StateSerializer()
        {
        }
        protected override void ReadBodySection(Stream stream)
        {
            // The base read runs first, and the count is copied only after it returns.
            base.ReadBodySection(stream);
            TBody body = this.GetBody();
            TFooter footer = this.GetFooter();
            IItemContainer container = body as IItemContainer;
            if (container != null)
            {
                IValueSink sink = footer as IValueSink;
                if (sink != null)
                {
                    sink.SetItemCount(container.GetItemCount());
                    return;
                }
            }
            // Reached when the body is not an item container or the footer is not a value sink, so
            // the list pairing is the fallback.
            ItemListRecord list = body as ItemListRecord;
            if (list != null)
            {
                RecordList records = footer as RecordList;
                if (records != null)
                {
                    records.SetRecordCount(list.GetValue());
                }
            }
        }
        protected override void WriteBodySection(Stream stream)
        {
            TBody body = this.GetBody();
            TFooter footer = this.GetFooter();
            IItemContainer container = body as IItemContainer;
            IValueSink sink = container != null ? footer as IValueSink : null;
            if (sink != null)
            {
                // The footer's count goes into the body here because the base write below runs
                // only afterwards.
                container.SetItemCount(sink.GetItemCount());
            }
            else
            {
                ItemListRecord list = body as ItemListRecord;
                if (list != null)
                {
                    RecordList records = footer as RecordList;
                    if (records != null)
                    {
                        list.ItemCount(records.GetRecordCount());
                    }
                }
            }
            base.WriteBodySection(stream);
        }
        /// <summary>
        /// Copies the count from body to footer as reading does, but only after base validation
        /// succeeds; if it fails, false is returned and nothing is copied.
        /// </summary>
        protected override bool ValidateBodySection(Stream stream)
        {
            if (!base.ValidateBodySection(stream))
            {
                return false;
            }
            TBody body = this.GetBody();
            TFooter footer = this.GetFooter();
            IItemContainer container = body as IItemContainer;
            if (container != null)
            {
                IValueSink sink = footer as IValueSink;
                if (sink != null)
                {
                    sink.SetItemCount(container.GetItemCount());
                    return true;
                }
            }
            ItemListRecord list = body as ItemListRecord;
            if (list != null)
            {
                RecordList records = footer as RecordList;
                if (records != null)
                {
                    records.SetRecordCount(list.GetValue());
                }
            }
            return true;
        }
    }
}
