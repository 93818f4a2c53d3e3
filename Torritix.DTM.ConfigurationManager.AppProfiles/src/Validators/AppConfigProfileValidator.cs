/*
 * Checks a deserialized profile before it is used: first that the profile, its telemetry section,
 * the header and the header's client information, client app id and application name are non-null,
 * then that the header's profile type equals the type the caller targets. Each failure throws an
 * ArgumentNullException or ArgumentException whose parameter name is a property path built by
 * PropertyPath.Of, which names the field that failed.
 */
using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Validators;

internal class AppConfigProfileValidator : IAppConfigProfileValidator
{
    private readonly IDtpLog _logger;

    public AppConfigProfileValidator(IDtpLog logger)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public void Validate(ClientAppId requestingClientAppId, ConfigProfileType targetedConfigProfileType, AppConfigProfile appConfigProfile)
    {
        ArgumentNullException.ThrowIfNull(appConfigProfile);
        // The telemetry section is checked before the header path is built, because the next steps
        // read Header through it.
        ArgumentNullException.ThrowIfNull(appConfigProfile.TelemetryConfigProfile, PropertyPath.Of<AppConfigProfile>(appConfigProfile, x => x.TelemetryConfigProfile, nameof(appConfigProfile)));

        var rootPropertyPath = PropertyPath.Of<AppConfigProfile>(appConfigProfile, x => x.TelemetryConfigProfile.Header, nameof(appConfigProfile));
        ValidateHeader(requestingClientAppId, targetedConfigProfileType, appConfigProfile.TelemetryConfigProfile.Header, rootPropertyPath);

        // Runs only once the header checks pass. For example, targeting DefaultConfigProfile with
        // a header that says AppConfigProfile throws an ArgumentException naming the
        // ConfigProfileType path.
        if (targetedConfigProfileType != appConfigProfile.TelemetryConfigProfile.Header.ConfigProfileType)
        {
            var actualPath = PropertyPath.Of<AppConfigProfile>(appConfigProfile, x => x.TelemetryConfigProfile.Header.ConfigProfileType, nameof(appConfigProfile));
            var actual = appConfigProfile.TelemetryConfigProfile.Header.ConfigProfileType;
            throw new ArgumentException(
                $"Profile type mismatch at '{actualPath}': expected '{targetedConfigProfileType}' but was '{actual}'.", actualPath);
        }
    }

    private void ValidateHeader(ClientAppId requestingClientAppId, ConfigProfileType targetedConfigProfileType, TelemetryConfigProfileHeader header, string rootPropertyPath)
    {
        // The header is checked first so the following checks can read its members; each of their
        // paths extends rootPropertyPath.
        ArgumentNullException.ThrowIfNull(header, rootPropertyPath);
        ArgumentNullException.ThrowIfNull(header.ClientInformation, PropertyPath.Of<TelemetryConfigProfileHeader>(rootPropertyPath, header, x => x.ClientInformation, nameof(header)));
        ArgumentNullException.ThrowIfNull(header.ClientInformation?.ClientAppId, PropertyPath.Of<TelemetryConfigProfileHeader>(rootPropertyPath, header, x => x.ClientInformation.ClientAppId, nameof(header)));
        ArgumentNullException.ThrowIfNull(header.ClientInformation?.ApplicationName, PropertyPath.Of<TelemetryConfigProfileHeader>(rootPropertyPath, header, x => x.ClientInformation.ApplicationName, nameof(header)));
    }
}
