namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.Eventing.Reader;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Google.Protobuf;

    /// <summary>
    /// An object that is capapble of reading event logs using the event log query api.
    /// </summary>
    public class EventLogGetter : DebugExProperty, IDisposable
    {
        private readonly IDtpLog _log;

        private readonly IEventReader _eventReader;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogGetter"/> class.
        /// </summary>
        /// <param name="log">IDtpLog instance.</param>
        public EventLogGetter(IDtpLog log)
            : base(log)
        {
            _log = log;
            _eventReader = new EventReader(_log);
        }

        /// <summary>
        /// Gets all the events since last collection.
        /// </summary>
        /// <typeparam name="T">IMessage --> Generic class.</typeparam>
        /// <param name="handler">The EventLog handler.</param>
        /// <returns>All new event logs since last collection.</returns>
        public List<KeyValuePair<ItemId, (T, DateTimeOffset)>> GetEventLog<T>(EventLogHandler<T> handler)
            where T : class, IMessage<T>
        {
            // One collection timestamp is stamped on every entry from this pass, not each event's
            // own time.
            var collectingTime = DateTimeOffset.UtcNow;

            var currentUtcTime = DateTime.UtcNow;
            var fromTime = handler.CollectedFromTime;

            _log.Trace($"collects data for \"{handler.EventType}\" from {fromTime} to {currentUtcTime}");

            var ret = new List<KeyValuePair<ItemId, (T, DateTimeOffset)>>();
            // AddQuery replaces any reader left from an earlier call, so reusing the getter starts
            // a fresh query.
            var eventRecord = _eventReader
                .AddQuery(handler.GetSearchQuery(fromTime))
                .ReadEvent();

            while (eventRecord != null)
            {
                T entry = null;

                try
                {
                    // A throwing parse only drops this record; the loop carries on with the next
                    // one.
                    entry = handler.ParseEvent(eventRecord);
                }
                catch (Exception ex)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.").Debug("Exception thrown when parsing eventRecord: " + ex.Message);
                }

                if (entry != null)
                {
                    // EventIndex increments on each read, so ids run "ApplicationCrashEvent_0",
                    // "_1", ... only for parsed entries and keep counting across calls on the same
                    // handler.
                    ret.Add(new KeyValuePair<ItemId, (T, DateTimeOffset)>(new ItemId($"{handler.EventType}_{handler.EventIndex}"), (entry, collectingTime)));
                }

                eventRecord = _eventReader.ReadEvent();
            }

            // Handlers may rewrite or reduce the list after all records are read.
            handler.SummarizeResult(ref ret);

            return ret;
        }

        /// <inheritdoc />
        public void Dispose() => (_eventReader as IDisposable)?.Dispose();
    }
}
