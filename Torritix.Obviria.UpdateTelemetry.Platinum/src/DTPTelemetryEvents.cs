/*
 * Wraps one telemetry event (a tag, its key/value data, a telemetry type and a required flag) and
 * forwards it as a notification through a service state monitor. The instance serializes itself to
 * JSON, prefixes the notification type name, sends the result, then pauses briefly before
 * reporting success.
 */
using System;
using System.Collections.Generic;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.FrameworkCore.Serialization;
using Torritix.Obviria.Logger;
using Torritix.Obviria.UpdateTelemetry.Telemetry;

namespace Torritix.Obviria.UpdateTelemetry.Platinum
{
    public class DTPTelemetryEvents
    {
        public string EventTag { get; set; }
        public Dictionary<string, string> EventInfo { get; set; }
        public TelemetryType TelemetryType { get; set; }
        public bool IsRequired { get; set; } = false;

        private static readonly ILog _Logger = LogManager.GetLogger(typeof(DTPTelemetryEvents));

        private static readonly ServiceStateMonitor _monitor = StateMonitorFactory.GetInstance();

        public Boolean TriggerDTPTelemetryEvent()
        {
            bool isSent = false;
            try
            {
                // The request is the enum name, a semicolon, then this whole object as JSON, so
                // every public property, IsRequired included, travels in the payload.
                var request = ServiceStateMonitor.SSMNotificationTypes.DTP_TELEMETRY_EVENT.ToString() + ";" + Json.SerializeJSON<DTPTelemetryEvents>(this);
                _monitor.SendNotification(request);
                // Blocks the calling thread for 300 ms after each send, so a caller sending
                // several events in a row waits this long per event.
                System.Threading.Thread.Sleep(300);
                _Logger.Info("DTP_TELEMETRY_EVENT has been send to Bradbury Subagent with Content = " + request);
                isSent = true;
            }
            catch (Exception ex)
            {
                // Errors from serialization or sending are logged and reported as false; they are
                // never rethrown.
                isSent = false;
                _Logger.Error(ex.Message, ex);
            }
            return isSent;
        }
    }
}
