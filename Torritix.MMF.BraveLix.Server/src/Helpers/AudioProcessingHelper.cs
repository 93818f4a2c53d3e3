using NAudio.Wave;

namespace Torritix.MMF.BraveLix.Server.Helpers;

/// <summary>
/// Documentation in interface declaration
/// </summary>
public class AudioProcessingHelper : IAudioProcessingHelper
{
    #region implement interface
    /// <summary>
    /// Documentation in interface declaration
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public async Task<TimeSpan> GetAudioFileDurationAsync(IFormFile file)
    {
        // Both streams are disposed in reverse order, the reader before the upload stream it
        // wraps.
        await using var formFileStream = file.OpenReadStream();
        await using var audioStream = GetWaveStream(formFileStream, file.ContentType);

        // TotalTime comes from the reader's header or frame data, so no audio is decoded into
        // memory here.
        return audioStream.TotalTime;
    }
    /// <summary>
    /// Documentation in interface declaration
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public async Task<byte[]> ConvertAudioFileToFloatArrayAsync(IFormFile file)
    {
        // Any failure, including an unsupported content type, is wrapped with the content type in
        // the message, and the original is kept as the inner exception.
        await using var formFileStream = file.OpenReadStream();
        try
        {
            // Rewinds in case the upload stream was read before; this needs the stream to support
            // seeking.
            formFileStream.Seek(0, SeekOrigin.Begin);
            await using var audioReader = GetWaveStream(formFileStream, file.ContentType);
            using var audioOutStream = new MemoryStream();

            // Writes a full WAV file with header; MP3 input comes out as decoded PCM WAV, so the
            // result can be much larger than the upload.
            WaveFileWriter.WriteWavFileToStream(audioOutStream, audioReader);
            return audioOutStream.ToArray();
        }
        catch (Exception ex)
        {
            throw new Exception($"Unable to parse audio file (\"{file.ContentType}\")", ex);
        }
    }

    #endregion
    #region help methodes

    /// <summary>
    /// Returns the appropriate audio stream reader based on audio content type.
    /// </summary>
    /// <param name="stream">audio object as stream</param>
    /// <param name="type">content type (ContentType)</param>
    /// <returns>WaveStream object</returns>
    private static WaveStream GetWaveStream(Stream stream, string type)
    {
        // The match is exact and case-sensitive on the raw content type, so "audio/WAV" or a type
        // with parameters falls to the default case.
        switch (type)
        {
            case "audio/wav":
            case "audio/wave":
            case "audio/x-wav":
                return new WaveFileReader(stream);
            case "audio/mpeg":
            case "audio/mpeg3":
            case "audio/mp3":
                return new NAudio.Wave.Mp3FileReader(stream);
            default:
                throw new Exception($"Unsupported audio file type (\"{type}\")");
        }
    }

    #endregion
}
