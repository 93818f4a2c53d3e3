namespace Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;

using Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// The Audio Transcription Output.
/// </summary>
/// <param name="Text">The transcribed text.</param>
public record AudioTranscriptionOutput(string Text) : IOutput
{
    /// <summary>
    /// Converts the output to a dictionary.
    /// </summary>
    /// <returns>The output values keyed by name.</returns>
    public Dictionary<string, object> ToDictionary()
    {
        // A null Text is still stored under the key, since dictionary values may be null.
        return new Dictionary<string, object> { ["Text"] = this.Text };
    }
}
