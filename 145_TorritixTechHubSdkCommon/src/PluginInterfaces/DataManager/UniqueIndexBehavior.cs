namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

/// <summary>
/// Control unique index creation
/// </summary>
public enum UniqueIndexBehavior
{
    /// <summary>
    /// Numbering starts at 1, so a default zero value matches no member and can be detected as
    /// unset.
    /// </summary>
    NotUnique = 1,
    UniqueThrow,
    UniqueNoThrow
}
