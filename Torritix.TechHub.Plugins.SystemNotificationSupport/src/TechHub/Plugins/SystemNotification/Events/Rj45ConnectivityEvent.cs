/*
 * Defines an event reporting how a network adapter, identified by MAC address, moved from one
 * connectivity state to another.
 */
namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class Rj45ConnectivityEvent : BaseEvent
    {
        public enum Connectivity
        {
            Unknown,
            Disconnected,
            ConnectedByBuiltIn,
            ConnectedByUsb,
            ConnectedByDockingStation,
        }

        /// <summary>
        /// The previous and current values together describe the transition, for example from
        /// Disconnected to ConnectedByUsb.
        /// </summary>
        public Connectivity PreviousConnectivity { get; }
        public Connectivity CurrentConnectivity { get; }
        public string MacAddress { get; }

        /// <summary>
        /// The previous state comes before the current one in the parameter list.
        /// </summary>
        internal Rj45ConnectivityEvent(string macAddress, Connectivity p, Connectivity c)
            : base("Rj45ConnectivityEvent", null, EventDefinitions.Rj45ConnectivityEventId)
        {
            MacAddress = macAddress;
            PreviousConnectivity = p;
            CurrentConnectivity = c;
        }
    }
}
