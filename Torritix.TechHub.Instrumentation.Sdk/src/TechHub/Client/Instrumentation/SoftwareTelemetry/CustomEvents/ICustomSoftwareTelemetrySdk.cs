using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Provides methods to access to Custom Software Telemetry capabilities
    /// </summary>
    public interface ICustomSoftwareTelemetrySdk
    {
        /// <summary>
        /// Sends the Custom Software Telemetry event indicated by <c>eventValue</c>, asynchronously.
        /// </summary>
        /// <param name="eventValue">Object defining the Custom Software Telemetry event to emit</param>
        /// <param name="ct">cancellation token</param>
        /// <returns>A task that completes when the indicated event has been queued for sending</returns>
        Task EmitCustomSoftwareTelemetryEventAsync(
            CustomSoftwareTelemetryEvent eventValue,            
            CancellationToken ct = default);

        /// <summary>
        /// Sends the Custom Software Telemetry event indicated by <c>eventValue</c>, asynchronously and including any file specified with <c>associatedFile</c> as an attachment.
        /// </summary>
        /// <param name="eventValue">Object defining the Custom Software Telemetry event to emit</param>
        /// <param name="associatedFile">Object defining the associated file to include with the event</param>
        /// <param name="ct">cancellation token</param>
        /// <returns>A task that completes when the indicated event has been queued for sending</returns>
        Task EmitCustomSoftwareTelemetryEventAsync(
            CustomSoftwareTelemetryEvent eventValue,
            AssociatedFile associatedFile,
            CancellationToken ct = default);

        /// <summary>
        /// Sends a typed Custom Software Telemetry event whose structure is defined by <c>TEventDataType</c>, indicated by <c>eventValue</c>, asynchronously.
        /// <typeparam name="TEventDataType">Data type describing the event to send</typeparam>
        /// </summary>
        /// <param name="eventValue">Object defining the Custom Software Telemetry event to emit</param>
        /// <param name="ct">cancellation token</param>
        /// <returns>A task that completes when the indicated event has been queued for sending</returns>
        Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(
            CustomSoftwareTelemetryEvent<TEventDataType> eventValue, 
                        
            CancellationToken ct = default) where TEventDataType : class;

        /// <summary>
        /// Sends a typed Custom Software Telemetry event whose structure is defined by <c>TEventDataType</c>, indicated by <c>eventValue</c>, asynchronously and including any file specified with <c>associatedFile</c> as an attachment.
        /// <typeparam name="TEventDataType">Data type describing the event to send</typeparam>
        /// </summary>
        /// <param name="eventValue">Object defining the Custom Software Telemetry event to emit</param>
        /// <param name="associatedFile">Object defining the associated file to include with the event</param>
        /// <param name="ct">cancellation token</param>
        /// <returns>A task that completes when the indicated event has been queued for sending</returns>
        Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(
            CustomSoftwareTelemetryEvent<TEventDataType> eventValue,
            AssociatedFile associatedFile,
            CancellationToken ct = default) where TEventDataType : class;       
    }
}
