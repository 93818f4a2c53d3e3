namespace NGA.Manager.Interfaces;

/// <summary>
/// A systray's answer to one notification operation.
/// </summary>
public interface IOperationResult
{
    Guid PluginId { get; }

    Guid NotificationId { get; }

    string Sid { get; }

    LatestResponseType GetLatestResponseType();
}
