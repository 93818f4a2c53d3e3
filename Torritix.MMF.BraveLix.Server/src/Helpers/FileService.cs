using Torritix.MMF.BraveLix.Server.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Helpers;

/// <summary>
/// The temporary files of uploaded images.
/// </summary>
public class FileService : IFileService
{
    public async Task<string> WriteToFileAsync(string path, byte[] bytes)
    {
        await File.WriteAllBytesAsync(path, bytes);
        return path;
    }

    /// <summary>
    /// Copies the upload to the path and hands back the written file, open.
    /// </summary>
    public async Task<FileStream> SaveFileToPathAsync(IFormFile file, string path)
    {
        var stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
        await file.CopyToAsync(stream);
        await stream.FlushAsync();
        return stream;
    }

    public Task DeleteFileAsync(string path)
    {
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
            File.Delete(path);
        return Task.CompletedTask;
    }
}
