/*
 * Holds one float ratio threshold as an IAlertParameters record struct.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct HighReservedBlockCountsAlertParameters(float UsedReservedBlockCountRatioThreshold) : Metadata.Interfaces.IAlertParameters;
