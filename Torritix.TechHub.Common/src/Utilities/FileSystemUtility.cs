using System.IO.Compression;
using System.Security.Cryptography;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Common.Utilities;

public class FileSystemUtility
{
	/// <summary>
	/// Page size is the FileStream buffer size here and, doubled, the hash read buffer.
	/// </summary>
	private readonly int _systemPageSize = Environment.SystemPageSize;

	/// <summary>
	/// Determines whether the specified file exists.
	/// </summary>
	/// <param name="path"></param>
	/// <returns><c>true</c> if the file exists, <c>false</c> otherwise.</returns>
	public virtual bool FileExists(string path) => File.Exists(path);

	/// <summary>
	/// Copies an existing file to a new file. Overwriting a file of the same name is allowed.
	/// </summary>
	/// <param name="sourceFileName">The name of the source file.</param>
	/// <param name="destFileName">The name of the destination file. This cannot be a directory or an existing file.</param>
	/// <param name="overwrite">True if the destination file can be overwritten; otherwise, false.</param>
	/// <param name="ct">An optional cancellation token.</param>
	/// <exception cref="OperationCanceledException">Thrown if the token has requested cancel.</exception>
	public virtual async Task FileCopyAsync(string sourceFileName, string destFileName, bool overwrite, CancellationToken ct = default)
	{
		await Task.Run(() =>
		{
			// Cancel if token has requested cancel since function isn't async
			ct.ThrowIfCancellationRequested();
			// Double check the directories existences before copying
			Directory.CreateDirectory(Path.GetDirectoryName(destFileName)!);
			// Throws if the destination exists and overwrite is false. The destination directory
			// has already been created by then.
			File.Copy(sourceFileName, destFileName, overwrite);
		}, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// Reads all the text of a file.
	/// </summary>
	/// <param name="path">The path of the file to read.</param>
	/// <param name="ct">An optional cancellation token.</param>
	/// <returns>The contents of the file.</returns>
	public virtual Task<string> FileReadAllTextAsync(string path, CancellationToken ct = default) => File.ReadAllTextAsync(path, ct);

	public virtual async Task DirectoryDeleteAsync(string path)
	{
		await Task.Run(() =>
		{
			// Non-recursive: throws IOException while the directory still holds any entry.
			Directory.Delete(path);
		}).ConfigureAwait(false);
	}

	/// <summary>
	/// Compresses an input file using GZip, then outputs it
	/// </summary>
	/// <param name="inputFile">The path to the input file to compress.</param>
	/// <param name="outputFile">The path to store the compressed output file. Existing files with the same path will be overwritten.</param>
	/// <param name="ct">An optional cancellation token.</param>
	/// <exception cref="OperationCanceledException">Thrown if the token has requested cancel.</exception>
	public virtual async Task GZipFileAsync(string inputFile, string outputFile, CancellationToken ct = default)
	{
		ct.ThrowIfCancellationRequested();

		Directory.CreateDirectory(Path.GetDirectoryName(outputFile)!);
		await using var sourceStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.Read, _systemPageSize, true);
		// FileMode.Create truncates an existing output; FileShare.None keeps other openers out
		// until it is written.
		await using var targetStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write, FileShare.None, _systemPageSize, true);
		// Declared last so it is disposed first, flushing the gzip footer into targetStream before
		// that file closes. Reordering these declarations leaves a truncated archive.
		await using var compressionStream = new GZipStream(targetStream, CompressionMode.Compress);
		await sourceStream.CopyToAsync(compressionStream, ct).ConfigureAwait(false);
	}

	/// <summary>
	/// IEnumerable of all full file names from given zip file path
	/// </summary>
	/// <param name="zipPath">Full zip file path to unzip</param>
	public virtual IEnumerable<string> GetFilesInZip(string zipPath)
	{
		using var archive = ZipFile.OpenRead(zipPath);
		return archive.Entries.Select(
			entry => entry.FullName
		);
	}

	/// <summary>
	/// Returns file size for given path
	/// </summary>
	/// <param name="logFilePath">Log file path</param>
	public virtual long GetFileSize(string logFilePath)
	{
		FileInfo logFileInfo = new(logFilePath);
		// Throws FileNotFoundException when the file is missing.
		return logFileInfo.Length;
	}

	/// <summary>
	/// Calculates SHA-256 checksum of file at the given path, as a lowercase hexadecimal-encoded value.
	/// </summary>
	/// <param name="filePath"></param>
	/// <exception cref="IOException">Thrown if the file does not exist.</exception>
	/// <exception cref="OperationCanceledException">Thrown if the token requests cancellation.</exception>
	public virtual async Task<string> GetFileChecksumAsync(string filePath, CancellationToken ct)
	{
		ct.ThrowIfCancellationRequested();

		using var sha256 = SHA256.Create();
		await using var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, _systemPageSize, true);
		var buffer = new byte[(long)_systemPageSize * 2]; // Fit twice as a buffer is a basic double buffer
		int read;
		while ((read = await fileStream.ReadAsync(buffer, ct).ConfigureAwait(false)) > 0)
		{
			// TransformBlock only feeds the hash; no digest exists until TransformFinalBlock runs
			// after the loop.
			sha256.TransformBlock(buffer, 0, read, null!, 0);
			ct.ThrowIfCancellationRequested();                // No native cancellation, polled here instead
		}

		// A zero-length final block only finalizes; sha256.Hash stays null until this call.
		sha256.TransformFinalBlock(buffer, 0, 0);

		// The 32 digest bytes become 64 lowercase hex characters.
		return Convert.ToHexString(sha256.Hash!).ToLowerInvariant();
	}

	/// <summary>
	/// Deletes a file at the given path.
	/// </summary>
	/// <param name="path">The path of the file to delete. Must not be a directory.</param>
	/// <param name="ct">An optional cancellation token.</param>
	public async Task FileDeleteAsync(string path, CancellationToken ct = default)
	{
		ct.ThrowIfCancellationRequested();

		// Only IOException is retried, for example a file held open elsewhere. That allows 21
		// delete attempts with 20 waits of 500 ms, about 10 s, before the last IOException
		// propagates.
		var retryCount = 0;

		// A file that is already gone ends the loop without a delete call, so a missing file is
		// not an error.
		while (File.Exists(path))
		{
			try
			{
				await Task.Run(() => File.Delete(path), ct).ConfigureAwait(false);
				break;
			}
			catch (IOException)
			{
				if (++retryCount > 20)
					throw;

				await Task.Delay(500, ct).ConfigureAwait(false);
			}
		}
	}

	public virtual bool CreateProtectedDirectory(string path)
	{
		// Returns the existing directory when one is already there.
		var log = Directory.CreateDirectory(path);
		// A symbolic link at the path is deleted and a real directory created in its place, so the
		// access rules land on that directory. The ACL helper's result is returned.
		if (log.IsSymLink())
		{
			log.Delete();
			log = Directory.CreateDirectory(path);
		}

		// apply ACL settings.
		return AclHelper.SetAccessRules(log);
	}

	/// <summary>
	/// Formats a number of bytes to a human readable string representation using appropriate binary size suffixes.
	/// </summary>
	/// <param name="bytes">The number of bytes.</param>
	/// <returns>A human readable string representation of the given byte size.</returns>
	public static string FormatBytes(long bytes)
	{
		if (bytes < 0)
		{
			throw new ArgumentOutOfRangeException(nameof (bytes), "Value cannot be negative.");
		}

		// Values under 1024 return whole bytes with no decimals.
		if (bytes < 1024)
		{
			return $"{bytes} B";
		}

		double size = bytes;
		string[] suffixes = ["B", "KB", "MB", "GB", "TB"];
		var i = 0;

		// Division stops at TB, so 2^50 bytes reads "1024 TB". "0.##" keeps at most two decimals:
		// 1536 gives "1.5 KB", 1,500,000 gives "1.43 MB".
		while (size >= 1024 && i < suffixes.Length - 1)
		{
			size /= 1024;
			i++;
		}

		return $"{size:0.##} {suffixes[i]}";
	}
}
