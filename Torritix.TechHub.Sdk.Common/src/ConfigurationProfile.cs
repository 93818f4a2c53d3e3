/*
 * Describes a named configuration profile with client applications, datatype ids, a state, and an
 * id that is generated on first read when none was supplied.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

namespace Torritix.TechHub.Sdk.Common;

public record ConfigurationProfile : IConfigurationProfile
{
    private ProfileId? _profileId;
    private ProfileState _profileState;

    public string ProfileName { get; init; }

    public ProfileId? ProfileId
    {
        // Reading the id before any init creates a GuidIdentifier once and keeps it, so later
        // reads return that same id.
        get { return _profileId ??= GuidIdentifier<ProfileId>.New(); }
        init { _profileId = value ?? throw new ArgumentNullException(); }
    }

    public IEnumerable<ClientApplication> AssociatedClientApplications { get; init; }

    public IEnumerable<DatatypeId> DatatypeIds { get; init; }

    public ProfileState State
    {
        get { return _profileState; }
        // The stored state is whatever EnumValidator.Validate returns for the assigned value.
        set { _profileState = EnumValidator.Validate(value); }
    }
}
