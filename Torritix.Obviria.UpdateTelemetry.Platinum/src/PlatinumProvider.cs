using Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient;
using Torritix.Obviria.UpdateTelemetry.Telemetry;

namespace Torritix.Obviria.UpdateTelemetry.Platinum
{
    /// <summary>
    /// Sends events to the external telemetry service through its message client, which queues
    /// them and uploads them on its own schedule.
    /// </summary>
    public class PlatinumProvider : ITelemetryProvider
    {
        private readonly QueueMessageClient _client;

        public PlatinumProvider(PlatinumConfiguration configuration)
        {
            var clientConfiguration = new MessageClientConfiguration
            {
                ApiKey = configuration.ApiKey,
                SecretKey = configuration.SecretKey,
                WebSvcEndPoint = configuration.WebSvcEndPoint,
                ApplicationVersion = configuration.ApplicationVersion,
                Timeout = configuration.Timeout,
            };
            if (configuration.UserProxy != null)
            {
                clientConfiguration.UserProxy = new ProxySettings { Proxy = configuration.UserProxy };
            }

            // The keys are handed over as they are, so the client's decryption gives them back
            // unchanged.
            _client = QueueMessageClient.GetInstance(clientConfiguration, key => key);
            _client.ScheduleStart();
        }

        public void Send(TelemetryEvent telemetryEvent)
        {
            _client.LogEventAsync(telemetryEvent.EventTag, telemetryEvent.EventData);
        }

        public void Dispose()
        {
            _client.ScheduleStop();
            _client.Dispose();
        }
    }
}
