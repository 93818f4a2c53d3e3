namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The comparison operators of the data store's conditions.
/// </summary>
internal static class DtpDBConstantStrings
{
    public new const string Equals = "=";
    public const string LessThanOrEqualTo = "<=";
}
