namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Return RHS range of two bounds
    /// e.g. 2-3 RHS is 3
    /// </summary>
    /// <param name="Lower">The lower bound</param>
    /// <param name="Upper">The upper bound</param>
    public record RangeRight(float? Lower, float? Upper);
}
