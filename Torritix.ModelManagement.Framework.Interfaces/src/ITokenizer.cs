namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents a tokenizer.
/// </summary>
public interface ITokenizer
{
    /// <summary>
    /// Tokenizes the specified prompt.
    /// </summary>
    /// <param name="prompt">The prompt to tokenize.</param>
    /// <returns>The array of tokens.</returns>
    long[] Tokenize(string prompt);
}
