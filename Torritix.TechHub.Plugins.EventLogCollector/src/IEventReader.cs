/*
 * Contract for reading event records; AddQuery returns an IEventReader, so calls can be chained
 * before ReadEvent.
 */
using System.Diagnostics.Eventing.Reader;

namespace Torritix.TechHub.Plugins;

public interface IEventReader
{
    IEventReader AddQuery(EventLogQuery query);
    EventRecord ReadEvent();
}
