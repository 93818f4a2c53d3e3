namespace Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;

using Torritix.ModelManagement.Framework.AudioProcessing;
using Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Audio Transcription Input.
/// </summary>
/// <param name="Audio">The audio to transcribe.</param>
/// <param name="Temperature">The softmax temperature.</param>
public record AudioTranscriptionInput(Audio Audio, float Temperature) : IInput
{
    /// <summary>
    /// Converts the input to a dictionary.
    /// </summary>
    /// <returns>The input values keyed by name.</returns>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object> { ["Audio"] = this.Audio, ["Temperature"] = this.Temperature };
    }

    /// <summary>
    /// Compares the audio and the temperature.
    /// </summary>
    /// <param name="other">The other input.</param>
    /// <returns>True when audio and temperature are equal.</returns>
    public virtual bool Equals(AudioTranscriptionInput? other)
    {
        if (other is null)
        {
            return false;
        }

        // Float == makes a NaN temperature unequal to everything, even the same input, unlike
        // default record equality.
        return this.Audio == other.Audio && this.Temperature == other.Temperature;
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Hashes the same two members Equals compares, so equal inputs give equal hash codes.
        return (this.Audio, this.Temperature).GetHashCode();
    }
}
