namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Writes, saves and deletes the temporary files of uploaded images.
/// </summary>
public interface IFileService
{
    Task<string> WriteToFileAsync(string path, byte[] bytes);

    Task<FileStream> SaveFileToPathAsync(IFormFile file, string path);

    Task DeleteFileAsync(string path);
}
