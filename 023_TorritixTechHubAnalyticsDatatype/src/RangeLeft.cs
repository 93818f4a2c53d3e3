namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Return LHS range of two bounds
    /// e.g. 2-3 LHS is 2
    /// </summary>
    /// <param name="Lower">The lower bound</param>
    /// <param name="Upper">The upper bound</param>
    public record RangeLeft(float? Lower, float? Upper);
}
