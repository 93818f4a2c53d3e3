namespace NGA.Manager.Interfaces;

/// <summary>
/// A systray's answer to one notification operation: whether it carried it out.
/// </summary>
public class OperationResult : IOperationResult
{
    public Guid PluginId { get; set; }

    public Guid NotificationId { get; set; }

    public string Sid { get; set; } = string.Empty;

    public bool Succeeded { get; set; }

    public LatestResponseType GetLatestResponseType() => Succeeded ? LatestResponseType.Acknowledged : LatestResponseType.Failed;
}
