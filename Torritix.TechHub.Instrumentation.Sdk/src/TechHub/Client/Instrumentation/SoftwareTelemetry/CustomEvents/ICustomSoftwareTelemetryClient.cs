/*
 * Declares four emit overloads that mirror ICustomSoftwareTelemetrySdk but take a ClientAppId as
 * their first argument: untyped or typed events, each with or without an AssociatedFile.
 */
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Provides methods to access to Custom Software Telemetry capabilities
    /// </summary>
    public interface ICustomSoftwareTelemetryClient
    {
        Task EmitCustomSoftwareTelemetryEventAsync(
            ClientAppId clientAppId,
            CustomSoftwareTelemetryEvent eventValue,
            CancellationToken ct = default);

        /// <summary>
        /// Adds an AssociatedFile between the event and the optional token.
        /// </summary>
        Task EmitCustomSoftwareTelemetryEventAsync(
            ClientAppId clientAppId,
            CustomSoftwareTelemetryEvent eventValue,
            AssociatedFile associatedFile,
            CancellationToken ct = default);

        /// <summary>
        /// The class constraint on TEventDataType rules out value types such as int or structs as
        /// the event's data type.
        /// </summary>
        Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(
            ClientAppId clientAppId,
            CustomSoftwareTelemetryEvent<TEventDataType> eventValue,

            CancellationToken ct = default) where TEventDataType : class;

        Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(
            ClientAppId clientAppId,
            CustomSoftwareTelemetryEvent<TEventDataType> eventValue,
            AssociatedFile associatedFile,
            CancellationToken ct = default) where TEventDataType : class;
    }
}
