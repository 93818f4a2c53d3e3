namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// What <see cref="PathHelper.ValidateFilePath"/> finds wrong with a file path.
    /// </summary>
    public enum PathCheckErrorCodes
    {
        NoError,
        EmptyPath,
        InvalidPath,
        RelativePathNotAllowed,
    }
}
