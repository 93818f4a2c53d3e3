/*
 * Contract for a monitor source that reports changes through an event and can also list all
 * monitors on demand; each report pairs an item id, monitor details and a collection time.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public interface IMonitorInfoRetriever
    {
        /// <summary>
        /// Event payload whose three values are set once in the constructor and are read-only
        /// afterwards.
        /// </summary>
        public class MonitorInfoRaisedEventArgs : EventArgs
        {
            public ItemId ItemId { get; }
            public MonitorInfo Info { get; }
            public DateTimeOffset CollectionTimeUtc { get; }

            public MonitorInfoRaisedEventArgs(ItemId itemId, MonitorInfo monitorInfo, DateTimeOffset collectionTimeUtc)
            {
                ItemId = itemId;
                Info = monitorInfo;
                CollectionTimeUtc = collectionTimeUtc;
            }
        }

        event EventHandler<MonitorInfoRaisedEventArgs> MonitorInfoChangeRaised;
        void StartUp();
        void CloseDown();
        /// <summary>
        /// Returns the same payload type as the event, so a full listing and a change report share
        /// one shape.
        /// </summary>
        List<MonitorInfoRaisedEventArgs> GetAllMonitors();
    }
}
