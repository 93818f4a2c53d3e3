/*
 * Immutable event data pairing a datatype's identifier with its state before and after a change.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common.PluginInterfaces;

public class DatatypeStateChangedEventArgs : EventArgs
{
    /// <summary>
    /// Private init lets only the constructor below set these.
    /// </summary>
    public DatatypeId DatatypeId { get; private init; }
    public DatatypeState OldState { get; private init; }
    public DatatypeState NewState { get; private init; }

    public DatatypeStateChangedEventArgs(DatatypeId datatypeId, DatatypeState oldState, DatatypeState newState)
    {
        DatatypeId = datatypeId;
        OldState = oldState;
        NewState = newState;
    }
}
