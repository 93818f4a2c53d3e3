/*
 * Holds one float write threshold, named in gigabytes, as an IAlertParameters record struct.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct HighWriteActivityAlertParameters(float WriteThresholdInGb) : Metadata.Interfaces.IAlertParameters;
