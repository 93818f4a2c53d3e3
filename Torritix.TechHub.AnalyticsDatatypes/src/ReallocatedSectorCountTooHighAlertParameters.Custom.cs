/*
 * Supplies a hand-written ToString and PrintMembers for this record struct, in place of the ones
 * the compiler would synthesize, printing both positional ulong values.
 */
namespace Torritix.TechHub.AnalyticsDatatypes;

public partial record struct ReallocatedSectorCountTooHighAlertParameters
{
    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(nameof(ReallocatedSectorCountTooHighAlertParameters));
        builder.Append(" { ");
        // PrintMembers always returns true, so thresholds 5 and 10 give
        // "ReallocatedSectorCountTooHighAlertParameters { ReallocatedSectorCountTooHighThreshold =
        // 5, ReallocatedSectorCountCeiling = 10 }".
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append("ReallocatedSectorCountTooHighThreshold = ");
        builder.Append(ReallocatedSectorCountTooHighThreshold.ToString());
        builder.Append(", ReallocatedSectorCountCeiling = ");
        builder.Append(ReallocatedSectorCountCeiling.ToString());
        return true;
    }
}
