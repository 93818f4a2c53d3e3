/*
 * Validates a configuration profile by throwing on the first missing or inconsistent field,
 * checked in a fixed order.
 */
using System.Linq;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class IConfigurationProfileExtensions
{
    public static void Validate(this IConfigurationProfile profile)
    {
        if (profile.ProfileId == null)
        {
            throw new ArgumentNullException(nameof(profile.ProfileId));
        }
        if (profile.ProfileName == null)
        {
            throw new ArgumentNullException(nameof(profile.ProfileName));
        }
        // An empty client application list raises the same ArgumentNullException as a null one.
        if (profile.AssociatedClientApplications == null || profile.AssociatedClientApplications.Count() == 0)
        {
            throw new ArgumentNullException(nameof(profile.AssociatedClientApplications));
        }
        if (profile.DatatypeIds == null)
        {
            throw new ArgumentNullException(nameof(profile.DatatypeIds));
        }
        // Comparing the distinct count with the total count catches any repeat; for example, [3,
        // 5, 3] gives 2 against 3 and throws.
        if (profile.DatatypeIds.Distinct().Count() != profile.DatatypeIds.Count())
        {
            throw new ArgumentException("The profile $" + profile.ProfileName + " contains duplicate DatatypeIds");
        }
    }
}
