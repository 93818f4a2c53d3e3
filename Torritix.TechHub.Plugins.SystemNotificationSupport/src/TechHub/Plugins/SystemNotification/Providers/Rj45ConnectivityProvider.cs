using System;
using System.Linq;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Common;
using System.Net.NetworkInformation;
using System.Threading;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    [DefaultProvider]
    internal class Rj45ConnectivityProvider : BaseEventNotificationProvider<Rj45ConnectivityEvent>
    {
        public class Delta
        {
            public List<UpdatedItem> Changes { get; set; } = new List<UpdatedItem>();
        }

        public class UpdatedItem
        {
            public string MacAddress { get; set; }
            public INetworkHelper.Rj45ConnectedType PreviousValue { get; set; }
            public INetworkHelper.Rj45ConnectedType CurrentValue { get; set; }
            public ChangeType Type { get; set; }
        }

        public enum ChangeType
        {
            Connection,
            Removal,
            Transition
        }

        private class UserData
        {
            public UserData(bool isRequested)
            {
                IsInitialEventRequested = isRequested;
                IsAnyEventReceived = false;
                IsActivated = false;
            }
            public bool IsActivated = false;
            public bool IsInitialEventRequested = false;
            public bool IsAnyEventReceived = false;
        }

        private readonly IDtpLog _log = Shared.Log;
        private readonly DebugEx _debugEx;
        private Dictionary<string, INetworkHelper.Rj45ConnectedType> _previousStatuses = null;
        private Dictionary<string, INetworkHelper.Rj45ConnectedType> _currentStatuses = null;
        private bool _queryCalled = false;
        private Timer _timer = null;
        private readonly int DelayInterval = 10000;

        private INetworkHelper _networkHelper = new NetworkHelper();
        private readonly Dictionary<Guid, UserData> _userMap = new Dictionary<Guid, UserData>();
        private object _lock = new object();

        public Rj45ConnectivityProvider()
        {
            _debugEx = new DebugEx(_log);
        }

        /// <summary>
        /// The key is the MAC and the IPv4 address joined with no separator, so "AB"+"C" and "A"+"BC"
        /// give the same key; a duplicate key makes ToDictionary throw.
        /// </summary>
        private Dictionary<string, INetworkHelper.Rj45ConnectedType> ToMacAddress2Connectivity(List<(INetworkHelper.Rj45ConnectedType type, string mac, string ipv4)> list)
        {
            return list.ToDictionary(item => item.mac + item.ipv4, item => item.type);
        }

        /// <summary>
        /// A null side counts as empty, so the first comparison reports every present adapter as a
        /// Connection.
        /// </summary>
        private Delta GetDelta(Dictionary<string, INetworkHelper.Rj45ConnectedType> previous, Dictionary<string, INetworkHelper.Rj45ConnectedType> current)
        {
            if (previous == null)
            {
                previous = new Dictionary<string, INetworkHelper.Rj45ConnectedType>();
            }
            if (current == null)
            {
                current = new Dictionary<string, INetworkHelper.Rj45ConnectedType>();
            }

            var delta = new Delta();
            // An adapter that is new in current is reported as a Connection, with a previous value
            // of NonConnected.
            foreach (var (Mac, Status) in current)
            {
                if (!previous.ContainsKey(Mac))
                {
                    delta.Changes.Add(new UpdatedItem { MacAddress = Mac, PreviousValue = INetworkHelper.Rj45ConnectedType.Unknown, CurrentValue = Status, Type = ChangeType.Connection });
                }
                else if (previous[Mac] != Status)
                {
                    delta.Changes.Add(new UpdatedItem { MacAddress = Mac, PreviousValue = previous[Mac], CurrentValue = Status, Type = ChangeType.Transition });
                }
            }
            // An adapter that is missing from current is reported as a Removal, and it keeps its
            // last known type as the previous value.
            foreach (var (Mac, Status) in previous)
            {
                if (!current.ContainsKey(Mac))
                {
                    delta.Changes.Add(new UpdatedItem { MacAddress = Mac, PreviousValue = Status, CurrentValue = INetworkHelper.Rj45ConnectedType.Unknown, Type = ChangeType.Removal });
                }
            }
            return delta;
        }

        private void PrintDelta(Delta delta)
        {
            if (!delta.Changes.Any())
            {
                _log.Trace("No changes of rj45 connectivity detected...");
            }
            foreach (var item in delta.Changes)
            {
                // Only the hash of the MAC key is logged, not the address itself.
                _log.Debug($"Rj45: {item.MacAddress.GetHashCode()}, " +
                    $"Previous Status: {item.PreviousValue}, " +
                    $"Current Status: {item.CurrentValue}, " +
                    $"Type: {item.Type}");
            }
        }

        private void DeliverDelta(Delta delta)
        {
            lock (_lock)
            {
                foreach (var item in delta.Changes)
                {
                    // For a Removal the current type is NonConnected, which ToConnectivityType
                    // would map to Unknown, so Disconnected is forced here.
                    var current = item.Type == ChangeType.Removal ? Rj45ConnectivityEvent.Connectivity.Disconnected : ToConnectivityType(item.CurrentValue);
                    OnEventDelivery(new Rj45ConnectivityEvent(item.MacAddress, ToConnectivityType(item.PreviousValue), current));
                }
            }
        }

        private void DeliverDeltaTo(Delta delta, Guid userId)
        {
            lock (_lock)
            {
                foreach (var item in delta.Changes)
                {
                    var current = item.Type == ChangeType.Removal ? Rj45ConnectivityEvent.Connectivity.Disconnected : ToConnectivityType(item.CurrentValue);
                    DeliverEvent(new Rj45ConnectivityEvent(item.MacAddress, ToConnectivityType(item.PreviousValue), current), userId);
                }
            }
        }

        /// <summary>
        /// Activate only takes a baseline snapshot and delivers nothing; listeners get the initial
        /// state from OnUserActivation instead.
        /// </summary>
        public override void Activate()
        {
            using (_debugEx.TraceEntryAndExit())
            {
                lock (_lock)
                {
                    NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkAddressChanged);

                    // This snapshot becomes _previousStatuses on the first timer callback, so the
                    // first change is measured against it.
                    _currentStatuses = ToMacAddress2Connectivity(_networkHelper.GetRJ45Connections());
                    var delta = GetDelta(_previousStatuses, _currentStatuses);
                    PrintDelta(delta);
                }
            }
        }

        private static Rj45ConnectivityEvent.Connectivity ToConnectivityType(INetworkHelper.Rj45ConnectedType type)
        {
            switch (type)
            {
                case INetworkHelper.Rj45ConnectedType.BuiltIn:
                    return Rj45ConnectivityEvent.Connectivity.ConnectedByBuiltIn;
                case INetworkHelper.Rj45ConnectedType.Usb:
                    return Rj45ConnectivityEvent.Connectivity.ConnectedByUsb;
                case INetworkHelper.Rj45ConnectedType.DockingStation:
                    return Rj45ConnectivityEvent.Connectivity.ConnectedByDockingStation;
                default:
                    return Rj45ConnectivityEvent.Connectivity.Unknown;
            }
        }

        /// <summary>
        /// Address changes come in bursts, and the adapter query runs once DelayInterval ms after
        /// the first one; for example, with 10000, three changes within ten seconds produce a
        /// single query.
        /// </summary>
        private void NetworkAddressChanged(object sender, EventArgs e)
        {
            void UpdateRj45Statuses(object state)
            {
                lock (_lock)
                {
                    _log.Trace($"UpdateRj45Statuses: Querying rj45 connections");

                    // reset the flag
                    _queryCalled = false;
                    _previousStatuses = _currentStatuses;
                    _currentStatuses = ToMacAddress2Connectivity(_networkHelper.GetRJ45Connections());

                    var delta = GetDelta(_previousStatuses, _currentStatuses);
                    PrintDelta(delta);
                    DeliverDelta(delta);
                }
            }

            using (_debugEx.TraceEntryAndExit())
            {
                lock (_lock)
                {
                    if (DelayInterval == 0)
                    {
                        // User does not choose delayed interval query, run it immediately
                        UpdateRj45Statuses(null);
                    }
                    else
                    if (_queryCalled)
                    {
                        // One timer is already waiting for the query, just skip the rest
                        _log.Trace($"NetworkAddressChanged: Already has an ongoing query, skip this");
                    }
                    else
                    {
                        // Set flag
                        _queryCalled = true;
                        // Start a timer to wait for asynchronous query
                        _log.Trace($"{nameof(NetworkAddressChanged)}: Start a timer for querying rj45 status in {DelayInterval} ms");
                        // This is a one-shot timer because the period is Timeout.Infinite; the
                        // previous Timer reference is overwritten and is never disposed here.
                        _timer = new Timer(UpdateRj45Statuses, null, DelayInterval, Timeout.Infinite);
                    }
                }
            }
        }

        public override void Deactivate()
        {
            using (_debugEx.TraceEntryAndExit())
            {
                lock (_lock)
                {
                    // A timer that is already pending can still fire after this and deliver a
                    // delta.
                    NetworkChange.NetworkAddressChanged -= NetworkAddressChanged;
                }
            }
        }

        /// <summary>
        /// Only activated users receive the event; marking IsAnyEventReceived stops
        /// OnUserActivation from later replaying the initial state to them.
        /// </summary>
        protected void OnEventDelivery(Rj45ConnectivityEvent e)
        {
            // create non-live list to isolate the _userMap from synchronizations
            var actives = new List<Guid>();
            lock (_userMap)
            {
                foreach (var (id, info) in _userMap)
                {
                    if (info.IsActivated)
                    {
                        actives.Add(id);
                        info.IsAnyEventReceived = true;
                    }
                }
            }
            actives.ForEach(id => DeliverEvent(e, id));
        }

        public override void OnUserHandlerRegistration(Guid userId, object[] args)
        {
            OnUserAdded(userId, true);
        }
        public override void OnUserHandlerDeregistration(Guid userId, object[] args)
        {
            OnUserRemoved(userId);
        }

        protected void OnUserAdded(Guid userId, bool isInitialStateEventRequested)
        {
            lock (_userMap)
            {
                // Dictionary.Add throws if the same userId is registered twice.
                _userMap.Add(userId, new UserData(isInitialStateEventRequested));
            }
        }
        protected void OnUserRemoved(Guid userId)
        {
            lock (_userMap) { _userMap.Remove(userId); }
        }
        public override void OnUserActivation(Guid userId, object[] args)
        {
            Delta delta;
            lock (_userMap)
            {
                if (!_userMap.TryGetValue(userId, out UserData data) || data == null)
                {
                    return;
                }

                data.IsActivated = true;
                // The initial state is sent at most once per user, only if it was requested, and
                // only when a snapshot exists.
                if ((_currentStatuses == null) || (!data.IsInitialEventRequested) || (data.IsAnyEventReceived))
                {
                    return;
                }
                data.IsAnyEventReceived = true;
            }
            // Diffing against an empty map turns every current adapter into a Connection event for
            // this user alone.
            delta = GetDelta(new Dictionary<string, INetworkHelper.Rj45ConnectedType>(), _currentStatuses);
            DeliverDeltaTo(delta, userId);
        }
        public override void OnUserDeactivation(Guid userId, object[] args)
        {
            lock (_userMap)
            {
                if (!_userMap.TryGetValue(userId, out UserData data) || data == null)
                {
                    return;
                }

                data.IsActivated = false;
            }
        }
    }
}
