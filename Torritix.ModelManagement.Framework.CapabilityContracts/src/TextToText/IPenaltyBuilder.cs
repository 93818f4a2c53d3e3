namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

/// <summary>
/// The Penalty Builder.
/// </summary>
public interface IPenaltyBuilder
{
    /// <summary>
    /// With End Of Sequence Importance.
    /// </summary>
    /// <param name="endOfSequenceImportance">The end of sequence importance.</param>
    /// <returns>The builder.</returns>
    IPenaltyBuilder WithEndOfSequenceImportance(float endOfSequenceImportance);
}
