/*
 * Declares one factory contract that turns a device's service tag plus its storage, certificate,
 * property, communication, agent and logging services into an IDeviceRegistration; implementations
 * choose how the pieces are wired together.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Security.Interfaces;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common;

/// <summary>
/// Fixture model for Series 1 device registration.
/// </summary>
public interface IDeviceRegistrationBuilder
{
    #region Public Methods

    /// <summary>
    /// Every collaborator arrives as an argument, so an implementation need keep no state between
    /// calls and each call can build a registration for a different service tag.
    /// </summary>
    IDeviceRegistration Build
    (
        string                           serviceTag,
        ISecureDataStorageAsync          secureStorage,
        ICertificateStore                certificateStore,
        IDeviceProperties                deviceProperties,
        ICommunicationProvider           communicationProvider,
        IAgent                           agent,
        ILog                             log
    );

    #endregion

}
