using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when the token count of a prompt exceeds the maximum allowed limit.
/// </summary>
[Serializable]
public class TokenLimitException: InvalidInputException {
    /// <summary>
    /// Constructs a new instance of <see cref="TokenLimitException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    [JsonConstructor]
    public TokenLimitException(string message) : base(message) { }

    /// <summary>
    /// Constructs a new instance of <see cref="TokenLimitException"/>
    /// </summary>
    /// <param name="tokenCount">The token count of the provided input</param>
    /// <param name="maxLimit">The maximum allowed token count</param>
    public TokenLimitException(int tokenCount, int maxLimit) : this($"Token limit exceeded: {tokenCount} tokens provided, maximum allowed is {maxLimit}.") { }

    /// <summary>
    /// Derives from InvalidInputException, so handlers catching that type also catch token limit
    /// failures. The counts survive only in Message: 5000 and 4096 give "...5000 tokens provided,
    /// maximum allowed is 4096."
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public TokenLimitException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
