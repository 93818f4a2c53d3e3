/*
 * Holds a client application's id and name; construction checks neither, so callers run Validate,
 * which throws ArgumentException for a null id or blank name.
 */
using System;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler
{
    public record ClientApplication(ClientAppId Id, string Name)
    {
        public void Validate()
        {
            if (Id == null)
            {
                throw new ArgumentException(nameof(Id));
            }

            // A name of only spaces, such as "  ", fails this check too.
            if (string.IsNullOrWhiteSpace(Name))
                throw new ArgumentException(nameof(Name));
        }
    }
}
