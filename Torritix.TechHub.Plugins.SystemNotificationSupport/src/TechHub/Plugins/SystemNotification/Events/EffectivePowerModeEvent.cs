/*
 * Carries an effective power mode and records its construction time in UTC as the occurrence time.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Events;

public class EffectivePowerModeEvent : BaseEvent
{
    /// <summary>
    ///     Current effective power mode.
    /// </summary>
    public EFFECTIVE_POWER_MODE EffectivePowerMode { get; }

    internal EffectivePowerModeEvent(EFFECTIVE_POWER_MODE mode) :
        base("EffectivePowerModeEvent", "Effective Power Mode Event", EventDefinitions.EffectivePowerModeEventId)
    {
        EFFECTIVE_POWER_MODE working = mode;
        // The timestamp is taken here, so any delay before this constructor runs is not reflected.
        DateTime thisMoment = DateTime.UtcNow;

        EffectivePowerMode = working;
        OccurrenceTime     = thisMoment;
    }
}
