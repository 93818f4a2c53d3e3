using Torritix.Client.Framework.Common;

namespace NGA.Manager.Interfaces;

/// <summary>
/// A plugin that sends notifications and takes the users' answers to them.
/// </summary>
public interface INotificationResponse : IFrameworkPlugin
{
    Task NotificationActivatedAsync(UserAction userAction);

    Task NotificationOperationAcknowledgedAsync(OperationResult operationResult);
}
