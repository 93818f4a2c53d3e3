/*
 * Defines a power-setting event that reports the lid as Closed or Opened. It is tied to the lid
 * power-setting GUID and built from the raw Win32 message and power-setting data.
 */
using Torritix.TechHub.Plugins.SystemNotification.Providers;

namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class LidStateChangedEvent : PowerSettingEvent
    {
        /// <summary>
        /// This override supplies a fixed GUID, so the subclass never sets the base
        /// PowerSettingGuid value.
        /// </summary>
        public override Guid PowerSettingGuid => PowerSettingGuids.LidStateChangedGuid;
        public LidState State { get; }

        /// <summary>
        /// The base constructor copies the message number, WParam, LParam and time from msgArgs,
        /// and stores powerSettingData unchanged.
        /// </summary>
        internal LidStateChangedEvent(LidState state, Win32MessageArgument msgArgs, byte[] powerSettingData)
            : base("LidStateChangedEvent", "Lid State Changed Event", EventDefinitions.LidStateChangeEventId, msgArgs, powerSettingData)
        {
            State = state;
        }

        public enum LidState
        {
            Closed,
            Opened
        }

        /// <summary>
        /// RequestCurrentStateEvent is a flag a subscriber passes.
        /// </summary>
        public record UserArgument(bool RequestCurrentStateEvent);
    }
}
