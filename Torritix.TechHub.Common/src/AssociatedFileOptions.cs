namespace Torritix.TechHub.Common;

using System;

/// <summary>
/// UploadRequired defaults to false, so no upload is required unless the flag is set.
/// </summary>
[Serializable]
public class AssociatedFileOptions
{
    /// <summary>
    /// If the UploadRequired is true, the plugin that creates the file will be responsible for uploading the file
    /// to Torritix.
    /// </summary>
    public bool UploadRequired { get; set; }
}
