/*
 * Time units from Seconds (0, the default) up to Days.
 */
namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions
{
    public enum TimeSpanPrecision
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
