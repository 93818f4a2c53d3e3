namespace Torritix.MMF.BraveLix.Server.Helpers;

/// <summary>
/// Reads the length of an uploaded audio file and turns it into WAV data.
/// </summary>
public interface IAudioProcessingHelper
{
    Task<TimeSpan> GetAudioFileDurationAsync(IFormFile file);

    Task<byte[]> ConvertAudioFileToFloatArrayAsync(IFormFile file);
}
