/*
 * Holds one custom alert request: the client app, datatype and item it targets, when it was
 * received, how long it lasts, and its parameters either as an object or as a string. The public
 * constructors stamp Received with the current UTC time and require the object form. The private
 * constructors, reached through the Create overloads, keep a supplied request id and received
 * time, and the string form checks ParametersString instead. The JSON constructor only assigns
 * values and skips Validate. Expires is derived from Received and Duration on every read.
 */
using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Newtonsoft.Json;

namespace Torritix.TechHub.Common;

public class CustomAlertRequestData :
    ICustomAlertRequest
{
    [SuppressMessage("Performance", "HAA0601:Value type to reference type conversion causing boxing allocation",
        Justification = "This needs to be done only once by DateTimeOffset")]
    private DateTimeOffset _expires = DateTimeOffset.MaxValue;

    private TimeSpan _duration;

    public ClientAppId ClientAppId { get; init; }

    public DatatypeId DatatypeId { get; init; }

    public ItemId ItemId { get; init; }

    /// <summary>
    /// Starts as a new identifier; the private and JSON constructors overwrite it with the id they
    /// are given.
    /// </summary>
    public CustomAlertRequestId RequestId { get; init; } = GuidIdentifier<CustomAlertRequestId>.New();

    public DateTimeOffset Received { get; init; }

    public DateTimeOffset Expires
    {
        get
        {
            // Both infinite markers mean the request never expires, so Received is not used here;
            // otherwise Received 10:00 with Duration 30 min gives Expires 10:30, recomputed and
            // stored in _expires on each read.
            if (Duration == Timeout.InfiniteTimeSpan || Duration == TimeSpan.MaxValue)
                return _expires = DateTimeOffset.MaxValue;

            _expires = Received.Add(Duration);
            return _expires;
        }
    }

    public TimeSpan Duration
    {
        get => _duration;
        // Negative values are rejected except Timeout.InfiniteTimeSpan, which is -1 ms: -1 ms is
        // kept, -2 ms throws. Zero passes here but Validate rejects it.
        set
        {
            if (value != Timeout.InfiniteTimeSpan
                && value != TimeSpan.MaxValue
                && value < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(ExMessage());
                static string ExMessage() => $"{nameof(_duration)} must be positive.";
            }

            _duration = value;
        }
    }

    /// <summary>
    /// Which of Parameters or ParametersString must be non-null depends on the flag the constructor
    /// passes to Validate.
    /// </summary>
    public IAlertParameters? Parameters { get; init; }
    public string? ParametersString { get; init; }
    public AlertParameterType AlertParameterType { get; init; }


    public CustomAlertRequestData
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        TimeSpan duration,
        AlertParameterType alertParameterType = AlertParameterType.CustomParameters
    )
    {
        ClientAppId = clientAppId;
        DatatypeId = datatypeId;
        ItemId = itemId;
        Parameters = parameters;
        Received = DateTimeOffset.UtcNow;
        Duration = duration;
        AlertParameterType = alertParameterType;
        // Passing true makes Validate require Parameters, since this constructor never sets
        // ParametersString.
        Validate(true);
    }

    public CustomAlertRequestData
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        AlertParameterType alertParameterType = AlertParameterType.CustomParameters
    )
    {
        ClientAppId = clientAppId;
        DatatypeId = datatypeId;
        ItemId = itemId;
        Parameters = parameters;
        Received = DateTimeOffset.UtcNow;
        // With no duration given, the request lasts RequestDurationValidationHelper.Maximum from
        // the moment it is created.
        Duration = RequestDurationValidationHelper.Maximum;
        AlertParameterType = alertParameterType;
        Validate(true);
    }

    private CustomAlertRequestData
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        string parameters,
        CustomAlertRequestId requestId,
        DateTimeOffset received,
        TimeSpan duration,
        AlertParameterType alertParameterType = AlertParameterType.CustomParameters
    )
    {
        ClientAppId = clientAppId;
        DatatypeId = datatypeId;
        ItemId = itemId;
        ParametersString = parameters;
        RequestId = requestId;
        Received = received;
        // Goes through the Duration setter, so a negative supplied duration still throws before
        // Validate runs.
        Duration = duration;
        AlertParameterType = alertParameterType;
        // Passing false makes Validate check ParametersString, the only parameter form this
        // overload sets.
        Validate(false);
    }

    private CustomAlertRequestData
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        CustomAlertRequestId requestId,
        DateTimeOffset received,
        TimeSpan duration,
        AlertParameterType alertParameterType = AlertParameterType.CustomParameters
    )
    {
        ClientAppId = clientAppId;
        DatatypeId = datatypeId;
        ItemId = itemId;
        Parameters = parameters;
        RequestId = requestId;
        Received = received;
        Duration = duration;
        AlertParameterType = alertParameterType;
        Validate(true);
    }

    /// <summary>
    /// Runs no Validate, so a deserialized request may carry neither parameter form; only the
    /// Duration setter's range check applies.
    /// </summary>
    [JsonConstructor]
    // ReSharper disable once UnusedMember.Local - Used by Newtonsoft.
    private CustomAlertRequestData
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters? parameters,
        string? parametersString,
        CustomAlertRequestId requestId,
        DateTimeOffset received,
        TimeSpan duration
    )
    {
        ClientAppId = clientAppId;
        DatatypeId = datatypeId;
        ItemId = itemId;
        Parameters = parameters;
        ParametersString = parametersString;
        RequestId = requestId;
        Received = received;
        Duration = duration;
    }

    /// <summary>
    /// Builds a request with a caller-supplied id and received time instead of a new id and the
    /// current time, then validates the object parameters.
    /// </summary>
    public static CustomAlertRequestData Create
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        CustomAlertRequestId requestId,
        DateTimeOffset received,
        TimeSpan duration,
        AlertParameterType alertParameterType = AlertParameterType.CustomParameters
    ) => new(clientAppId, datatypeId, itemId, parameters, requestId, received, duration, alertParameterType);

    /// <summary>
    /// Same as the object overload, but keeps the parameters as a string and validates that string
    /// instead.
    /// </summary>
    public static CustomAlertRequestData Create
    (
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        string parameters,
        CustomAlertRequestId requestId,
        DateTimeOffset received,
        TimeSpan duration,
        AlertParameterType alertParameterType = AlertParameterType.CustomParameters
    ) => new(clientAppId, datatypeId, itemId, parameters, requestId, received, duration, alertParameterType);

    private void Validate(bool validateRequestParameters)
    {
        ArgumentNullException.ThrowIfNull(ClientAppId, nameof(ClientAppId));
        ArgumentNullException.ThrowIfNull(DatatypeId, nameof(DatatypeId));
        ArgumentNullException.ThrowIfNull(ItemId, nameof(ItemId));
        if (RequestId is null)
            throw new InvalidOperationException("Failed to assign a value to for the requestId");
        // A Received left at default(DateTimeOffset) counts as never set.
        if (Received == default) throw new ArgumentException(nameof(Received));
        // A zero Duration is rejected, so every validated request has either a positive length or
        // one of the infinite markers.
        if (Duration == default) throw new ArgumentException(nameof(Duration));

        // true selects Parameters and false selects ParametersString; the chosen value must be
        // non-null.
        object? parameterContent = validateRequestParameters ? Parameters : ParametersString;
        ArgumentNullException.ThrowIfNull(parameterContent, nameof(validateRequestParameters) + " ? " + nameof(Parameters) + " : " + nameof(ParametersString));
    }
}
