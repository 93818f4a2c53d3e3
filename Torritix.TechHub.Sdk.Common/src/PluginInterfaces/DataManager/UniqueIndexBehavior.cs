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
    UniqueNoThrow,
    /// <summary>
    /// A plain index: the same as NotUnique
    /// </summary>
    None = NotUnique,
    /// <summary>
    /// A unique index whose violation throws: the same as UniqueThrow
    /// </summary>
    Throw = UniqueThrow,
    EnforceUniqueIndex = UniqueThrow,
    ThrowIfExists = UniqueThrow,
    /// <summary>
    /// A unique index whose violation is ignored: the same as UniqueNoThrow
    /// </summary>
    IgnoreViolation = UniqueNoThrow,
    IgnoreIfExists = UniqueNoThrow,
    /// <summary>
    /// A unique index whose violation is ignored: the same as UniqueNoThrow
    /// </summary>
    Ignore = UniqueNoThrow,
    /// <summary>
    /// A unique index that keeps the first row and ignores a later duplicate: the same as UniqueNoThrow
    /// </summary>
    UniqueKeepFirst = UniqueNoThrow,
    /// <summary>
    /// A plain index: the same as NotUnique
    /// </summary>
    KeepDuplicates = NotUnique
}
