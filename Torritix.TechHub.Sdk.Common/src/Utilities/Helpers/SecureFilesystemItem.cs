using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// A local file that goes to the secure file store with the item that carries it: the id the file is stored and
/// looked up under, and the path it is read from.
/// </summary>
public record SecureFilesystemItem(SecureFileId Id, string Path);
