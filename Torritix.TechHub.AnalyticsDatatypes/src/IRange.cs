namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// A range of values between two bounds; a null bound leaves that side open.
    /// </summary>
    public interface IRange
    {
        /// <summary>
        /// Whether the value lies in the range; a null value lies in none.
        /// </summary>
        bool IsInRange(float? value);

        /// <summary>
        /// The range written as an inequation of x, e.g. "60 &lt; x &lt;= 80".
        /// </summary>
        string GetInequation();
    }
}
