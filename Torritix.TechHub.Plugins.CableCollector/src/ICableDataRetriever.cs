/*
 * Contract for refreshing cable data, then querying current and history states.
 */
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins;

public interface ICableDataRetriever
{
    void Retrieve();

    CableState GetCurrentState(CableName name);

    CableState GetHistoryState(CableName name);
}
