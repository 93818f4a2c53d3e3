using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common;

/// <summary>
/// Exception thrown by DtpTransmission.GetOneMissingMockItem when all mockup items for the transmission are exhausted
/// </summary>
/// <remarks>
/// This exception is still raised even when the DataMockup is set to return items in an endless loop
/// </remarks>
public class DtpNoMoreItemsException : DtpException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DtpNoMoreItemsException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public DtpNoMoreItemsException(string message) : base(message) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DtpNoMoreItemsException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="inner">The inner.</param>
    public DtpNoMoreItemsException(string message, Exception inner) : base(message, inner) { }
}
