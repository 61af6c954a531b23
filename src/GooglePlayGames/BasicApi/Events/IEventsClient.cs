using System;
using System.Collections.Generic;
namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// <para>Client interface for interacting with the Events API.</para>
    /// </summary>
    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// stepsToIncrement is unsigned, so an event can only grow and is never reduced through
        /// this call.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
