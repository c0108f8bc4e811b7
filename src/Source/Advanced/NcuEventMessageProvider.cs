using System;
using System.Diagnostics;
using System.Globalization;
using static System.String;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Provides a base class for implementing event message providers.
    /// </summary>
    public abstract class NcuEventMessageProvider : INcuEventMessageProvider
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CultureInfo culture;

        /// <summary>
        /// Initializes a new instance of the <see cref="NcuEventMessageProvider"/> class for
        /// the <see cref="CultureInfo.CurrentUICulture">current UI culture</see>.
        /// </summary>
        protected NcuEventMessageProvider()
        {
            // The culture is captured once at construction. Later UI culture changes do not affect
            // the instance.
            culture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NcuEventMessageProvider"/> class for
        /// the specified culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        protected NcuEventMessageProvider(CultureInfo culture) : this()
        {
            // this() runs first, so the parameterless assignment is overwritten here. Null falls
            // back to CurrentUICulture.
            this.culture = culture ?? CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Gets the culture.
        /// </summary>
        /// <returns>A <see cref="CultureInfo" /> object representing the specific culture of this message provider instance.</returns>
        public CultureInfo Culture => culture;

        /// <summary>
        /// Reads and loads a collection of event messages from the 
        /// specified source file path.
        /// </summary>
        /// <param name="filePath">The file path containing the event messages source.</param>
        /// <returns>The <see cref="INcuEventMessageProvider"/> based on the content specified in 
        /// <paramref name="filePath"/>.</returns>
        public static INcuEventMessageProvider Load(String filePath)
        {
            Guard.NotNullOrEmpty(filePath, StringTable.GetString(-305639982));
            return MessageProviderLoader.Load(filePath);
        }

        /// <summary>
        /// Gets the message for the specified event identifier. If any parameter is specified,
        /// those will replace the placeholders, in order of appearance.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="arguments">The parameters substituting the event message string placeholders.</param>
        /// <returns>The message associated with the specified event identifier; 
        /// or a signaling string containing both the event identifier and available params data, 
        /// being returned when there is no message available for that event identifier.</returns>
        public String GetMessage(NcuEventId eventId, params Object[] arguments)
        {
            try
            {
                // Only FormatException is turned into the fallback string. Other exceptions
                // propagate to the caller.
                return GetMessageCore(eventId, arguments);
            }
            catch (FormatException)
            {
                // The fallback is built from the identifier and the arguments instead of a catalog
                // message. Its pieces come from StringTable.
                return StringTable.GetString(-305558743) + eventId.Value.ToString(StringTable.GetString(-305558752)) + StringTable.GetString(-305636442) + Join(StringTable.GetString(-305636427), arguments) + StringTable.GetString(-305636419);
            }
        }

        /// <summary>
        /// Saves the current collection of event messages to the specified
        /// destination file path.
        /// </summary>
        /// <param name="filePath">The file path containing the event messages destination.</param>
        /// <exception cref="NotSupportedException">The manager does not support saving.</exception>
        public virtual void Save(String filePath)
        {
            // Derived providers must override this to support saving.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the message for the specified event identifier. If any parameter is specified,
        /// those will replace the placeholders, in order of appearance.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="arguments">The parameters substituting the event message string placeholders.</param>
        /// <returns>The message associated with the specified event identifier.</returns>
        protected abstract String GetMessageCore(NcuEventId eventId, params Object[] arguments);

        /// <summary>
        /// Performs event message string formatting interpolating it with channel, signal or 
        /// parameters.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="message">The event message.</param>
        /// <param name="arguments">The parameters.</param>
        /// <returns>The event message ready for display.</returns>
        protected String FormatMessage(NcuEventId eventId, String message, Object[] arguments)
        {
            // Null or empty messages are returned as they are, with no substitution or formatting.
            if (IsNullOrEmpty(message))
            {
                return message;
            }

            // Fixed token rewrites are applied before channel and signal substitution and before
            // Format.
            message = message.Replace(StringTable.GetString(-305558657), StringTable.GetString(-305558666))
                .Replace(StringTable.GetString(-305558708), StringTable.GetString(-305558693))
                .Replace(StringTable.GetString(-305558703), StringTable.GetString(-305558616))
                .Replace(StringTable.GetString(-305558618), StringTable.GetString(-305558595));

            // System identifiers carry no channel or signal parts, so their tokens are left
            // untouched.
            if (eventId.Category != NcuEventIdCategory.System)
            {
                message = message.Replace(StringTable.GetString(-305558645), eventId.Channel.ToString())
                    .Replace(StringTable.GetString(-305558654), eventId.Channel.ToString())
                    .Replace(StringTable.GetString(-305558631), eventId.Signal.GroupNumber.ToString())
                    .Replace(StringTable.GetString(-305558640), eventId.Signal.GroupNumber.ToString())
                    .Replace(StringTable.GetString(-305558545), eventId.Signal.Number.ToString())
                    .Replace(StringTable.GetString(-305558554), eventId.Signal.Number.ToString());
            }

            try
            {
                return Format(message, arguments);
            }
            catch (FormatException)
            {
                // Reached when Format fails, e.g. when placeholders outnumber arguments. Brace
                // counts give an upper bound on placeholder slots.
                Int32 openCount = 0;
                Int32 closeCount = 0;

                for (Int32 i = 0; i < message.Length; i++)
                {
                    Char current = message[i];

                    if (current == '{')
                    {
                        openCount++;
                    }
                    else if (current == '}')
                    {
                        closeCount++;
                    }
                }

                // E.g. "{0} at {1}" with one argument: 2 opening, 2 closing, so count is 2 and
                // args becomes [argument 0, filler]. Escaped braces are counted too, and surplus
                // entries are ignored by Format.
                Int32 count = Math.Min(openCount, closeCount);
                Object[] args = new Object[count];

                for (Int32 i = 0; i < count; i++)
                {
                    // Arguments beyond count are dropped.
                    if (i < arguments.Length)
                    {
                        args[i] = arguments[i];
                    }
                    else
                    {
                        args[i] = StringTable.GetString(-305558531);
                    }
                }

                // Can still throw FormatException, e.g. for an index at or above count or
                // unbalanced braces. When called from GetMessageCore, GetMessage turns that into
                // its fallback string.
                return Format(message, args);
            }
        }
    }
}
