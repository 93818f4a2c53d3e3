/*
 * Carries no values; it is an empty record struct implementing IAlertParameters.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct RawReadErrorRateCrossThresholdAlertParameters() : Metadata.Interfaces.IAlertParameters;
