using System;
using System.Collections.Generic;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Interface for dock event retrieval operations
    /// </summary>
    public interface IDockRetriever
    {
        /// <summary>
        /// Event raised when dock information events are available
        /// </summary>
        event EventHandler<DockInfoRaisedEventArgs> DockInfoRaised;

        /// <summary>
        /// Event raised when dock state change events are available
        /// </summary>
        event EventHandler<DockStateEventRaisedEventArgs> DockStateEventRaised;

        /// <summary>
        /// Event raised when dock resume handler has completed
        /// </summary>
        event EventHandler<DateTime> ResumeHandlerCompleted;

        /// <summary>
        /// Starts the dock retrieval process
        /// </summary>
        void StartUp();

        /// <summary>
        /// Closes down the dock retrieval process
        /// </summary>
        void CloseDown();

        /// <summary>
        /// Collects dock information events
        /// </summary>
        /// <returns>List of dock info event arguments</returns>
        List<DockInfoRaisedEventArgs> CollectDockInfoEvents();

        /// <summary>
        /// Event arguments for DockInfoRaised event
        /// </summary>
        public class DockInfoRaisedEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of DockInfoRaisedEventArgs
            /// </summary>
            /// <param name="itemId">The item identifier</param>
            /// <param name="data">The docking data</param>
            /// <param name="timeStampUtc">The timestamp in UTC</param>
            public DockInfoRaisedEventArgs(ItemId itemId, DockInfo data, DateTimeOffset timeStampUtc)
            {
                // Arguments are stored exactly as passed, with no null check and no validation. A
                // null identifier or dock data reaches every subscriber unchanged. All three
                // properties have public setters, so any handler may replace a value after the
                // event is raised, and later handlers of the same event see that change.
                ItemId = itemId;
                Data = data;
                // The constructor does not convert the timestamp to UTC. A DateTimeOffset keeps
                // whatever offset the caller supplied, so the raiser must pass a UTC value, for
                // example DateTimeOffset.UtcNow.
                TimeStampUtc = timeStampUtc;
            }
            
            /// <summary>
            /// Gets or sets the item identifier
            /// </summary>
            public ItemId ItemId { get; set; }
            
            /// <summary>
            /// Gets or sets the docking data
            /// </summary>
            public DockInfo Data { get; set; }
            
            /// <summary>
            /// Gets or sets the timestamp of when the event occurred in UTC
            /// </summary>
            public DateTimeOffset TimeStampUtc { get; set; }
        }

        /// <summary>
        /// Event arguments for DockStateEventRaised event
        /// </summary>
        public class DockStateEventRaisedEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of DockStateEventRaisedEventArgs
            /// </summary>
            /// <param name="itemId">The item identifier</param>
            /// <param name="data">The docking state event data</param>
            /// <param name="timeStampUtc">The timestamp in UTC</param>
            public DockStateEventRaisedEventArgs(ItemId itemId, DockStateEvent data, DateTimeOffset timeStampUtc)
            {
                // As in DockInfoRaisedEventArgs, arguments are kept as given, without null checks.
                // The public setters let any handler change the values that later subscribers will
                // see.
                ItemId = itemId;
                Data = data;
                // The UTC timestamp is stored under the name TimeStamp here, while
                // DockInfoRaisedEventArgs stores the same kind of value as TimeStampUtc. Code that
                // reads both argument types must use the property name that matches each type.
                // Nothing converts the value to UTC: a DateTimeOffset keeps the offset the caller
                // gave it, so raisers must pass a UTC value themselves.
                TimeStamp = timeStampUtc;
            }
            
            /// <summary>
            /// Gets or sets the item identifier
            /// </summary>
            public ItemId ItemId { get; set; }
            
            /// <summary>
            /// Gets or sets the docking state event data
            /// </summary>
            public DockStateEvent Data { get; set; }

            /// <summary>
            /// Gets or sets the timestamp of when the event occurred in UTC
            /// </summary>
            public DateTimeOffset TimeStamp { get; set; }
        }
    }

    /// <summary>
    /// Interface for dock information retrieval operations
    /// </summary>
    public interface IDockInfoRetriever
    {
        /// <summary>
        /// Collects dock information events
        /// </summary>
        /// <returns>List of dock info event arguments</returns>
        List<IDockRetriever.DockInfoRaisedEventArgs> CollectDockInfoEvents();

        /// <summary>
        /// Gets the dock device interface path
        /// </summary>
        /// <returns>The device interface path</returns>
        string GetDockDeviceInterfacePath();
    }
}
