using System;
using System.Collections.Generic;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents event information that occurs at the NCK.
    /// </summary>
    public class NckMessage : NckEvent
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="NckMessage" /> class.
        /// </summary>
        /// <param name="id">
        /// Event identification number.
        /// </param>
        /// <param name="sequenceNumber">
        /// Event consecutive number.
        /// </param>
        /// <param name="state">
        /// Represents the state of the event.
        /// </param>
        /// <param name="timeOfOccurrence">
        /// Time of occurrence.
        /// </param>
        /// <param name="message">
        /// Event message.
        /// </param>
        /// <param name="parameters">
        /// An enumerable object that contains the parameters associated with the
        /// event.
        /// </param>
        internal NckMessage(long id, long sequenceNumber, NckEventState state, DateTime timeOfOccurrence,
            string message, IEnumerable<object> parameters)
            : base(id, sequenceNumber, state, timeOfOccurrence, message, parameters)
        { }
        #endregion Constructors


        #region Methods (2) 

        // Internal Methods (2) 

        internal override long GetEventId()
        {
            // The id is the message text's hash code, widened to long; equal texts give equal ids
            // within one process. With no message, the base id is used.
            return this.Message?.GetHashCode() ?? base.GetEventId();
        }

        internal static NckMessage FromSource(MessageSource from)
        {
            // Returns null when there is no source or its text is null or empty, so callers must
            // handle null.
            if (from == null || string.IsNullOrEmpty(from.GetText()))
                return null;
            // The id and sequence number are fixed at 1, the time is DateTime.MinValue and the
            // parameter list is empty; only the text comes from the source.
            return new NckMessage(1, 1, NckEventState.Created, DateTime.MinValue, from.GetText(), Array.Empty<object>());
        }
        #endregion Methods 
    }
}
