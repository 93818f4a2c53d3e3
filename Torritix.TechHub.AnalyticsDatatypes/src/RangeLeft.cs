namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Return LHS range of two bounds
    /// e.g. 2-3 LHS is 2
    /// </summary>
    /// <param name="Lower">The lower bound</param>
    /// <param name="Upper">The upper bound</param>
    public record RangeLeft(float? Lower, float? Upper) : IRange
    {
        public bool IsInRange(float? value) =>
            value != null && (Lower == null || value > Lower) && (Upper == null || value <= Upper);

        public string GetInequation() =>
            (Lower == null ? "" : $"{Lower} < ") + "x" + (Upper == null ? "" : $" <= {Upper}");
    }
}
