namespace Torritix.TechHub.Common;

using System;

[Serializable]
public class AssociatedFile
{
    /// <summary>
    /// <br/>When a relative file path is provided, the base is assumed to be the artifact repository, where ...
    /// <code>
    /// Artifact_Repository/plugins/{PluginGuid}/
    /// </code>
    /// ... for example, if the file Example.txt is stored in ...
    /// <code>
    /// Artifact_Repository/plugins/{PluginGuid}/foo/bar/Example.txt
    /// </code>
    /// ... then the filePath should be ...
    /// <code>
    ///     /foo/bar/Example.txt
    /// </code>
    /// <br/>
    /// </summary>
    public string FilePath { get; set; } = string.Empty;

    /// <summary>
    /// The constructors never leave Options null.
    /// </summary>
    public AssociatedFileOptions Options { get; set; } = new();

    public AssociatedFile()
    {
    }

    public AssociatedFile(string filePath, AssociatedFileOptions options = null)
    {
        FilePath = filePath;
        // A null options argument becomes a default instance, which leaves UploadRequired false.
        Options = options ?? new();
    }
}
