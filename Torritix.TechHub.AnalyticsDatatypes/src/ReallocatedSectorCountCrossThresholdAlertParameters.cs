/*
 * Holds one unsigned 32-bit padding value as an IAlertParameters record struct.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct ReallocatedSectorCountCrossThresholdAlertParameters(uint ReallocSectorCountThresholdPadding) : Metadata.Interfaces.IAlertParameters;
