/*
 * Holds one float read threshold, named in gigabytes, as an IAlertParameters record struct.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct HighReadActivityAlertParameters(float ReadThresholdInGb) : Metadata.Interfaces.IAlertParameters;
