/*
 * Holds an optional status, message and update time set only at initialization, with a single-line
 * text form.
 */
using System;

namespace Torritix.TechHub.Common;

public record TransmissionStatusResult()
{
    public string? Status { get; init; }
    public string? Message { get; init; }
    public DateTimeOffset? UpdatedTimestamp { get; init; }

    public override string ToString()
    {
        // Null properties interpolate as empty text, giving e.g. "Status: , Message: ,
        // UpdatedTimestamp: ".
        return $"Status: {Status}, Message: {Message}, UpdatedTimestamp: {UpdatedTimestamp}";
    }
}
