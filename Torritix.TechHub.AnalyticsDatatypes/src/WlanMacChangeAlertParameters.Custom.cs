/*
 * Builds the text form of this memberless record struct from its type name and empty braces, in
 * place of the synthesized one.
 */
using Torritix.TechHub.Metadata.Interfaces;
using System.Text;

namespace Torritix.TechHub.AnalyticsDatatypes;

public partial record struct WlanMacChangeAlertParameters
{
    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(WlanMacChangeAlertParameters));
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        // False signals that nothing was printed, so ToString gives "WlanMacChangeAlertParameters
        // { }".
        return false;
    }
}
