using System;
using System.Globalization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Provides the texts of NCU events in one culture.
    /// </summary>
    public interface INcuEventMessageProvider
    {
        /// <summary>
        /// Gets the culture of the texts.
        /// </summary>
        CultureInfo Culture { get; }

        /// <summary>
        /// Gets the text of an event with its parameters filled in.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <param name="arguments">The event parameters.</param>
        /// <returns>The text, or <see langword="null"/> if the provider knows no text for the event.</returns>
        String GetMessage(NcuEventId eventId, params Object[] arguments);
    }
}
