using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler
{
    /// <summary>
    /// Enum defining the states a <see cref="IConfigurationProfile"/> may be in
    /// </summary>
    public enum ProfileState
    {
        /// <summary>
        /// Indicates the profile is not enabled or permitted to assist with plugin initialization
        /// </summary>
        Disabled,
        /// <summary>
        /// Indicates the profile is enabled and is permitted to assist with plugin initialization
        /// </summary>
        Enabled,
        /// <summary>
        /// Indicates no state is known for the profile, e.g. none was ever stored for it
        /// </summary>
        Undefined,

        Active = Enabled
    }

    /// <summary>
    /// Standard interface for configuration profiles within the Torritix.TechHub model.
    /// 
    /// Configuration profiles provide a way to control by polcy and user preferences the behavior of aggregate
    /// plugin instances described by an enabled profile
    /// </summary>
    public interface IConfigurationProfile
    {
        /// <summary>
        /// Gets the profile's human friendly name
        /// </summary>
        string ProfileName { get; }

        /// <summary>
        /// Gets the profile's unique identifier
        /// </summary>
        ProfileId ProfileId { get; }

        /// <summary>
        /// Gets the profile's enabled state.
        /// </summary>
        ProfileState State { get; }

        /// <summary>
        /// Gets the <see cref="ClientApplication"/> information that is associated with the profile.
        /// </summary>
        IEnumerable<ClientApplication> AssociatedClientApplications { get; }

        /// <summary>
        /// Gets the list of <see cref="DatatypeId"/>(s) the profile contains.
        /// </summary>
        IEnumerable<DatatypeId> DatatypeIds { get; }
    }
}
