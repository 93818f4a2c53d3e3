/*
 * Holds one boolean flag as an IAlertParameters record struct with value equality.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct DiskChangeDetectAlertParameters(bool OnlyEvaluateFirstAndLast) : Metadata.Interfaces.IAlertParameters;
