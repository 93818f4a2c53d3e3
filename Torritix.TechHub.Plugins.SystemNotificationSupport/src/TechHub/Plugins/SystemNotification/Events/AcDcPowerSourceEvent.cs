/*
 * Power-setting event that reports whether the machine runs on AC or DC power. It is tied to the
 * AC/DC power-source setting GUID and carries the condition its internal constructor receives.
 */
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Events;

public class AcDcPowerSourceEvent : PowerSettingEvent
{
    public override Guid PowerSettingGuid => PowerSettingGuids.AcdcPowerSourceGuid;

    public enum SystemPowerCondition
    {
        /// <summary>
        /// The values are fixed explicitly: PoAc is 0 and PoDc is 1.
        /// </summary>
        PoAc = 0,
        PoDc = 1,
    }

    public SystemPowerCondition Condition { get; }

    internal AcDcPowerSourceEvent(SystemPowerCondition cond,
                                  Win32MessageArgument msgArgs, byte[] powerSettingData) :
        base("AcDcPowerSourceEvent", null, EventDefinitions.AcDcPowerSourceEventId, msgArgs, powerSettingData)
    {
        Condition = cond;
    }

    public record UserArgument(bool RequestInitialStateEvent);
}
