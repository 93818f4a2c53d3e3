/*
 * Wraps an EventLogReader so that one object can be pointed at a new query and then read records
 * one at a time. AddQuery disposes any current reader before creating one for the new query. It
 * must be called before ReadEvent, which returns null until then.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Diagnostics.Eventing.Reader;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <inheritdoc cref="IEventReader"/>
    public class EventReader : DebugExProperty, IEventReader, IDisposable
    {
        private readonly IDtpLog _log;

        /// <summary>
        /// Lock object shared by AddQuery and Dispose around disposing and clearing _reader.
        /// </summary>
        private readonly object _disposeSync = new ();

        private EventLogReader _reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventReader"/> class.
        /// </summary>
        /// <param name="log">DTPLog instance.</param>
        public EventReader(IDtpLog log)
            : base(log)
        {
            _log = log ?? throw new ArgumentException(nameof(log));
        }

        /// <inheritdoc/>
        public IEventReader AddQuery(EventLogQuery query)
        {
            lock (_disposeSync)
            {
                if (_reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }
            }

            _reader = new EventLogReader(query);

            return this;
        }

        /// <inheritdoc/>
        public EventRecord ReadEvent()
        {
            // Read errors are logged and reported as null, which callers such as EventLogGetter
            // treat as the end of the records.
            try
            {
                return _reader?.ReadEvent();
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(ex, nameof(this.ReadEvent));

                return null;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            lock (_disposeSync)
            {
                _reader?.Dispose();

                _reader = null;
            }
        }
    }
}
