using System;
using System.Diagnostics;
using System.Text;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the part program message (MSG) text as the message subscriptions read it from
    /// the device: ASCII, zero padded.
    /// </summary>
    internal sealed class MessageSource
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSource"/> class.
        /// </summary>
        /// <param name="text">The message text.</param>
        public MessageSource(string text)
        {
            this.text = text;
        }

        /// <summary>Gets the message text; empty if no message is shown.</summary>
        public string GetText() => this.text;

        /// <summary>
        /// Reads the message text held in <paramref name="data"/>.
        /// </summary>
        /// <param name="data">The bytes read from the message address.</param>
        public static MessageSource Parse(byte[] data)
        {
            if (data == null)
            {
                return new MessageSource(string.Empty);
            }

            int length = Array.IndexOf(data, (byte)0);
            if (length < 0)
            {
                length = data.Length;
            }

            return new MessageSource(Encoding.ASCII.GetString(data, 0, length).Trim());
        }
    }
}
