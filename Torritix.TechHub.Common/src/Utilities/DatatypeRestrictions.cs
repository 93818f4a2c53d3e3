namespace Torritix.TechHub.Common.Utilities;

using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// Defines how data is restricted from a transmitting perspective.
/// </summary>
/// <param name="ThrottledDatatypes">The datatypes that are limited in their transmission rates.</param>
/// <param name="BlockedDatatypes">The datatypes whose data is not to be transmitted.</param>
public record DatatypeRestrictions(IEnumerable<DatatypeId> ThrottledDatatypes, IEnumerable<DatatypeId> BlockedDatatypes)
{
}
