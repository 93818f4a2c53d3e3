/*
 * Holds two float thresholds, one for hours and one for percent, as IAlertParameters.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct PagingHighActivityAlertParameters(float HoursOnThreshold, float PagesPerSecondInPctThreshold) : Metadata.Interfaces.IAlertParameters;
