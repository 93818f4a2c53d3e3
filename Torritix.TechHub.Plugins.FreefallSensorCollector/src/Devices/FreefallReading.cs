/*
 * Carries one freefall report as event data: when it was taken, the sensor status, the fall's
 * duration and its interruption sources.
 */
namespace Torritix.TechHub.Devices;
using System;
using System.Diagnostics;

[DebuggerDisplay("Status: {Status}, Duration: {Duration}, Source: {Source}")]

internal class FreefallReading : EventArgs
{
    /// <summary>
    /// Each property is init-only, so values are fixed once the object initializer finishes.
    /// </summary>
    internal DateTimeOffset Timestamp { get; init; }

    internal FreefallSensorStatus Status { get; init; }

    internal TimeSpan Duration { get; init; }

    internal FreefallInterruptionStatus AllInterruptionsSources { get; init; }
}
