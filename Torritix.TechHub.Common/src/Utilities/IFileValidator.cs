namespace Torritix.TechHub.Common.Utilities
{
    /// <summary>
    /// Interface to keep track of file validation methods
    /// </summary>
    public interface IFileValidator
    {
        /// <summary>
        /// Validates the file certificate.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        void ValidateFile(string filePath);
    }
}
