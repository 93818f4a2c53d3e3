using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common;

/// <summary>
/// Records a pending request by the specified client application to 
/// proactively change the state of functionality controlled through
/// the specified Datatype.
/// </summary>
public record DatatypeStateChangeRequest(
    ClientAppId ClientAppId,
    DatatypeId DatatypeId,
    TimeSpan Duration,
    DatatypeStateChangeRequestId RequestId,
    DatatypeState? OriginalState);
