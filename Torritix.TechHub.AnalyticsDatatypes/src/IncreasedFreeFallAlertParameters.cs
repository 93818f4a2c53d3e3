/*
 * Holds one unsigned 32-bit threshold as an IAlertParameters record struct.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public record struct IncreasedFreeFallAlertParameters(uint FreeFallCountIncreasedThreshold) : Metadata.Interfaces.IAlertParameters;
