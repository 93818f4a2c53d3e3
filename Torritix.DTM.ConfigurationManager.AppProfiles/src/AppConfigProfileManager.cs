using System.Diagnostics.CodeAnalysis;
using Torritix.DTM.Common.AppProfiles.Exceptions;
using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.DTM.ConfigurationManager.AppProfiles.Serializers;
using Torritix.DTM.ConfigurationManager.AppProfiles.Stores;
using Torritix.DTM.ConfigurationManager.AppProfiles.Validators;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using IAppConfigProfileSerializer = Torritix.DTM.ConfigurationManager.AppProfiles.Serializers.IAppConfigProfileSerializer;

namespace Torritix.DTM.ConfigurationManager.AppProfiles;

/// <summary>
/// Manages application configuration profiles using a persistent storage system.
/// </summary>
/// <remarks>
/// The <see cref="AppConfigProfileManager"/> provides methods for managing application configuration
/// profiles, including retrieving, applying, and clearing profiles, as well as validating and serializing profile data.
/// It relies on a <see cref="IAppConfigProfileStore"/> for persistent storage and a <see
/// cref="IAppConfigProfileValidator"/> for validation logic.
/// </remarks>
internal class AppConfigProfileManager : IAppConfigProfileManager
{
    public const string LogTag = "AppCfgPrfMgr";
    private const string DTMOrchestratorKey = "DTMOrchestrator";
    /// <summary>
    /// Only this identifier passes the check guarding the shared default profile, so it must match
    /// the orchestrator's registered application id.
    /// </summary>
    private readonly ClientAppId _defaultOrchestratorClientAppId = ApplicationContracts.ApplicationGuid(DTMOrchestratorKey);
    private readonly IDtpLog _logger;
    private readonly IAppConfigProfileSerializer _serializer;
    private readonly IAppConfigProfileValidator _validator;
    private readonly IAppConfigProfileStore _store;

    /// <summary>
    /// Initializes a new instance of the <see cref="AppConfigProfileManager"/> class.
    /// </summary>
    /// <remarks>This constructor ensures that all required dependencies are provided and properly
    /// initialized. Ensure that all parameters are non-null to avoid throwing an exception.</remarks>
    /// <param name="logger">The logging utility used to record diagnostic and operational messages.</param>
    /// <param name="serializer">The serializer used to convert application profiles to and from persistent formats.</param>
    /// <param name="validator">The validator used to ensure the integrity and correctness of application profiles.</param>
    /// <param name="store">The storage mechanism used to persist and retrieve application profiles.</param>
    public AppConfigProfileManager(
        IDtpLog logger,
        IAppConfigProfileSerializer serializer,
        IAppConfigProfileValidator validator,
        IAppConfigProfileStore store)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(serializer);
        ArgumentNullException.ThrowIfNull(validator);
        ArgumentNullException.ThrowIfNull(store);

        _logger = logger;
        _serializer = serializer;
        _validator = validator;
        _store = store;
    }

    #region API

    /// <inheritdoc />
    public Task<IEnumerable<AppConfigProfile>> GetAppConfigProfilesAsync(ConfigProfileType[]? configProfileTypes = null, CancellationToken cancellationToken = default)
    {
        // Cancellation is checked once up front; the store calls below are synchronous and are not
        // interrupted once started.
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            // A null filter is passed as an empty array so the store never receives null.
            var appConfigProfiles = _store.GetAll(configProfileTypes ?? []);

            return Task.FromResult(appConfigProfiles);
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            // The filter is listed in the message to show which types were asked for; a null
            // filter shows as an empty list.
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(GetAppConfigProfilesAsync)} with {string.Join(", ", configProfileTypes ?? [])}.");
            throw;
        }
    }

    /// <inheritdoc />
    public Task<IEnumerable<AppConfigProfile>> GetCustomAppConfigProfilesAsync(CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            return Task.FromResult(_store.GetCustom());
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(GetCustomAppConfigProfilesAsync)}.");
            throw;
        }
    }

    /// <inheritdoc />
    public Task<AppConfigProfile?> GetDefaultAppConfigProfileAsync(CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            return Task.FromResult(_store.GetDefault());
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(GetDefaultAppConfigProfileAsync)}.");
            throw;
        }
    }

    /// <inheritdoc />
    public Task<AppConfigProfile?> GetAppConfigProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            return Task.FromResult(_store.Get(clientAppId));
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(GetAppConfigProfileAsync)}.");
            throw;
        }
    }

    /// <inheritdoc />
    public async Task ApplyDefaultAppConfigProfileAsync(ClientAppId clientAppId, string jsonConfiguration, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        // Authorization runs before deserialization, so an unauthorized caller gets a domain
        // exception without its payload being parsed.
        if (!IsClientAuthorizedToApplyDefaultProfile(clientAppId))
        {
            throw new AppConfigProfileException($"Client {clientAppId} is not authorized to apply the default configuration profile.");
        }

        await InternalApplyAppConfigProfileAsync(clientAppId, ConfigProfileType.DefaultConfigProfile, jsonConfiguration, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task ApplyAppConfigProfileAsync(ClientAppId clientAppId, string jsonConfiguration, CancellationToken cancellationToken = default)
    {
        // This method has no cancellation check of its own; the token is first checked inside the
        // shared apply path.
        if (!IsClientAuthorizedToApplyCustomProfile(clientAppId))
        {
            throw new AppConfigProfileException($"Client {clientAppId} is not authorized to apply the default configuration profile.");
        }

        // The target type is fixed here, and the validator rejects a payload whose header declares
        // a different type.
        await InternalApplyAppConfigProfileAsync(clientAppId, ConfigProfileType.AppConfigProfile, jsonConfiguration, cancellationToken).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public Task ClearAppConfigProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            // The profile is read first so a missing entry and the default profile can both be
            // refused before anything is removed.
            var appConfigProfile = _store.Get(clientAppId);
            if (appConfigProfile == null)
            {
                throw new AppConfigProfileException("No AppConfigProfile found.");
            }

            // The default profile must never be removed; it can only be replaced by the
            // orchestrator.
            if (appConfigProfile.TelemetryConfigProfile.Header.ConfigProfileType == ConfigProfileType.DefaultConfigProfile)
            {
                throw new AppConfigProfileException("Cannot clear the default AppConfigProfile. Use ApplyDefaultAppConfigProfileAsync to replace it with a new default profile instead.");
            }

            // The store is reached only after both checks pass, so a rejected call leaves storage
            // unchanged.
            _store.Remove(clientAppId);

            return Task.CompletedTask;
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(ClearAppConfigProfileAsync)}.");
            throw;
        }
    }

    /// <inheritdoc />
    public Task ValidateAsync(ClientAppId clientAppId, ConfigProfileType configProfileType, string jsonConfiguration, CancellationToken cancellationToken = default)
    {
        // Same deserialize-and-validate steps as the apply path, without storing, so a client can
        // check a payload ahead of time.
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            var appConfigProfile = _serializer.Deserialize(jsonConfiguration);

            _validator.Validate(clientAppId, configProfileType, appConfigProfile);

            return Task.CompletedTask;
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(ValidateAsync)}.");
            throw;
        }
    }

    /// <inheritdoc />
    public Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfiles(CancellationToken cancellationToken = default)
    {
        // Unlike the other calls, this one has no try block, so store failures propagate without
        // being logged here.
        cancellationToken.ThrowIfCancellationRequested();

        // Several custom profiles naming the same client collapse to one entry in the set.
        return Task.FromResult(_store.GetCustom().Select(cp => cp.TelemetryConfigProfile.Header.ClientInformation.ClientAppId).ToHashSet());
    }
    #endregion

    /// <summary>
    /// Shared by both apply calls; the profile is stored only if deserialization and validation
    /// both succeed, so a failing payload never overwrites the existing entry.
    /// </summary>
    private Task InternalApplyAppConfigProfileAsync(ClientAppId clientAppId, ConfigProfileType configProfileType, string jsonConfiguration, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        try
        {
            var appConfigProfile = _serializer.Deserialize(jsonConfiguration);

            _validator.Validate(clientAppId, configProfileType, appConfigProfile);

            _store.Set(clientAppId, appConfigProfile);

            return Task.CompletedTask;
        }
        catch (Exception ex) when (ex is not AppConfigProfileException)
        {
            // The message names the public custom-apply method even when the default path failed.
            _logger.Error(ex, $"An exception has been encountered while executing {nameof(ApplyAppConfigProfileAsync)}.");
            throw;
        }
    }

    private bool IsClientAuthorizedToApplyDefaultProfile(ClientAppId clientAppId)
    {
        // Equality with the single orchestrator id is the only rule; every other client is
        // refused.
        return _defaultOrchestratorClientAppId.Equals(clientAppId);
    }

    private bool IsClientAuthorizedToApplyCustomProfile(ClientAppId clientAppId)
    {
        return true;
    }
}

/// <summary>
/// Provides a factory method for creating instances of <see cref="IAppConfigProfileManager"/>.
/// </summary>
/// <remarks>The <see cref="AppConfigProfileManagerFactory"/> class simplifies the creation of configured
/// instances of <see cref="IAppConfigProfileManager"/> by encapsulating the necessary dependency injection setup. Use
/// the <see cref="CreateManager"/> method to obtain a fully initialized manager instance.</remarks>
public static class AppConfigProfileManagerFactory
{
    /// <summary>
    /// Creates an instance of <see cref="IAppConfigProfileManager"/> configured with the specified persistent store.
    /// </summary>
    /// <remarks>The returned <see cref="IAppConfigProfileManager"/> instance is fully initialized with
    /// all necessary dependencies, including logging, serialization, validation, and storage. Ensure that the provided
    /// <paramref name="persistentStore"/> is properly configured before calling this method, as it is critical
    /// for the manager's functionality.</remarks>
    /// <param name="persistentStore">The persistent storage mechanism used by the profile manager to store and retrieve application configuration
    /// profiles. Cannot be null.</param>
    /// <returns>An <see cref="IAppConfigProfileManager"/> instance that can be used to manage application configuration
    /// profiles.</returns>
    public static IAppConfigProfileManager CreateManager(IPersistentStore persistentStore)
    {
        ArgumentNullException.ThrowIfNull(persistentStore);

        // One logger instance, tagged with the manager's log tag, is shared by every component
        // built here.
        IDtpLog logger = DtpLog.Create(AppConfigProfileManager.LogTag);
        IAppConfigProfileSerializer serializer = new AppConfigProfileSerializer(logger);
        IAppConfigProfileValidator validator = new AppConfigProfileValidator(logger);
        // The store gets the same serializer as the manager, so stored and incoming profiles use
        // one format.
        IAppConfigProfileStore store = new AppConfigProfileStore(logger, persistentStore, serializer);
        return new AppConfigProfileManager(logger, serializer, validator, store);
    }
}
