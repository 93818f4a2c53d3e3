using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    public partial class MonitorInfoRetriever
    {
        private static readonly bool _inSessionZero = Process.GetCurrentProcess().SessionId == 0;
        private static readonly Guid GUID_DEVINTERFACE_MONITOR = new Guid("E6F07B5F-EE97-4a90-B076-33F57BF4EAA7");

        public event EventHandler<IMonitorInfoRetriever.MonitorInfoRaisedEventArgs> MonitorInfoChangeRaised;

        /// <summary>
        /// Waits for the changed device to become ready, then raises MonitorInfoChangeRaised once without monitor data,
        /// so that subscribers collect the monitor information again. While a wait is pending, further calls are ignored.
        /// </summary>
        /// <param name="collectionTimeUtc">UTC timestamp when the information was collected</param>
        private void RaiseMonitorInfoChangeTask(DateTimeOffset collectionTimeUtc)
        {
            // The null check and the assignment are not atomic. Two events arriving together could
            // each start a task.
            if (_raiseMonitorInfoChangeTask == null) // if task already running, nothing to do
            {
                _raiseMonitorInfoChangeTask = Task.Run(async () =>
                {
                    _log.Trace("event trace")
                        .Debug($"{nameof(RaiseMonitorInfoChangeTask)}: Run {nameof(_raiseMonitorInfoChangeTask)} ...");

                    // device's pdo may not be quickly ready upon receiving the notication about device's presence
                    for (int seconds = 0; seconds <= 5 && !_cancellationToken.IsCancellationRequested; seconds++)
                    {
                        await Task.Delay(1000); // wait 1s for pdo to be ready
                    }
                }, _cancellationToken).ContinueWith(t =>
                {
                    _log.Trace("event trace")
                        .Debug($"{nameof(RaiseMonitorInfoChangeTask)}: Ran {nameof(_raiseMonitorInfoChangeTask)} to completion");

                    // The field is cleared before invoking, so an event that arrives while
                    // subscribers run starts a new wait.
                    _raiseMonitorInfoChangeTask = null;

                    // the subscriber is verified through the background collection
                    // the raising is triggered by device presence status change
                    MonitorInfoChangeRaised?.Invoke(this, new IMonitorInfoRetriever.MonitorInfoRaisedEventArgs(null, null, collectionTimeUtc));
                }, _cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, System.Threading.Tasks.TaskScheduler.Default);
            }
        }

        private void DeviceChangeEventHandler(DeviceChangeEvent e)
        {
            if (e.Type is not (DeviceChangeEvent.EventType.Insertion or DeviceChangeEvent.EventType.Removal))
            {
                _log.Error("internal error")
                     .Debug("DeviceChangeEvent type is not Insertion or Removal");
                return;
            }

            if (!_monitorDevInterfaceClassDictionary.TryGetValue(e.ClassId, out string name))
            {
                _log.Error("internal error")
                     .Debug($"received a Device Interface Class Guid {e.ClassId} that does not belong to any monitor");
                return;
            }

            _log.Trace("event trace")
                 .Debug($"{nameof(DeviceChangeEvent)}.{nameof(DeviceChangeEvent.EventType)}: {e.Type} occurred at utc={e.OccurrenceTime}");
            RaiseMonitorInfoChangeTask(e.OccurrenceTime);
        }

        private void SuspendResumeNotificationEventHandler(SuspendResumeNotificationEvent e)
        {
            if (e.Type != SuspendResumeNotificationEvent.SuspendResumeType.Resume)
            {
                return;
            }

            _log.Trace("event trace")
                 .Debug($"on resume event occurred at utc={e.OccurrenceTime}"); // upon resume, no info about which device changes

            // in current monitor collection, data is not subject to sys resuming
            // yet, to be realtime, still raise monitor info again
            RaiseMonitorInfoChangeTask(e.OccurrenceTime);
        }

        private void Event_StartUp()
        {
            bool IsExpectedDevice(string rawName, string expectedName)
            {
                // Expects a path like "\\?\DISPLAY#…". The segment after the second backslash is
                // split on '#', and the first part must equal the expected name, for example
                // "DISPLAY".
                var index = rawName.StartsWith(@"\\") && rawName.Length > 2 ? rawName.IndexOf('\\', 2) : -1;
                if (index < 0 || index + 1 >= rawName.Length)
                {
                    _log.Trace($"invalid device path received: {rawName}"); // probably a hole device's display interfaces are notified, ignore it
                    return false;
                }

                var deviceName = rawName.Substring(index + 1);
                var deviceParts = deviceName.Split('#');
                if (deviceParts.Length < 2)
                {
                    _log.Error("invalid device name")
                         .Debug($"device name: {rawName}");
                    return false;
                }

                return string.Equals(deviceParts[0], expectedName, StringComparison.OrdinalIgnoreCase);
            }

            // Each supported interface class GUID is paired with a name filter, so only DISPLAY
            // device paths reach the handler.
            var userArgument = new DeviceChangeEvent.UserArgument(_supportedDeviceList.Select(dev => (dev.Item1, predicate: (Func<string, bool>)(reg => IsExpectedDevice(reg, dev.Item2)))).ToList());

            string task = null;
            try
            {
                task = "finding SNS";
                var sns =
                       _agent.PluginManager.FindPlugin<ISystemNotificationSupport>()
                    ?? throw new PluginNotReadyException($"plugin of {nameof(ISystemNotificationSupport)} is not found");

                task = "subscribe for DeviceChangeEvent";
                _monitorEventListener = sns.GetEventListener<DeviceChangeEvent>(DeviceChangeEventHandler, userArgument);

                task = "subscribe for SuspendResumeNotificationEvent";
                _resumeEventListener = sns.GetEventListener<SuspendResumeNotificationEvent>(SuspendResumeNotificationEventHandler);
                _resumeEventListener.SetDelayInterval(TimeSpan.FromSeconds(20)); // windows sometimes triggers PBT_APMRESUMEFROMFAILURE soon after done the transition to awake
            }
            catch (Exception ex)
            {
                _log.Error($"MonitorCollector: failed to {task}")
                    .Debug(ex);
            }

            // Listeners that were created are still started even if a later subscription step
            // failed.
            _monitorEventListener?.RunAsync();
            _resumeEventListener?.RunAsync();
        }

        private void Event_CloseDown()
        {
            try
            {
                _monitorEventListener?.Dispose();
            }
            catch (Exception ex)
            {
                _log.Error($"MonitorCollector: failed to unsubscribe DeviceChangeEvent")
                    .Debug(ex);
            }
            try
            {
                _resumeEventListener?.Dispose();
            }
            catch (Exception ex)
            {
                _log.Error($"MonitorCollector: failed to unsubscribe SuspendResumeNotificationEvent")
                    .Debug(ex);
            }

            _monitorEventListener = null;
            _resumeEventListener = null;
        }
    }
}
