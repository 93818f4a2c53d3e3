using System.Globalization;

namespace NGA.Manager.Interfaces;

/// <summary>
/// What a user's systray calls: it takes the next operation for its user and reports back.
/// </summary>
public interface INotificationSystray
{
    event EventHandler<NewNotificationOperationEventArgs>? NewNotificationOperation;

    Task<NotificationOperation?> GetNextNotificationOperationAsync(string sid, CultureInfo locale, CancellationToken cancellationToken);

    Task<NotificationOperation?> GetNextNotificationOperationAsync(CultureInfo locale, CancellationToken cancellationToken);

    Task NotificationActivatedAsync(UserAction userAction, CancellationToken cancellationToken);

    Task NotificationOperationAcknowledgedAsync(OperationResult operationResult, CancellationToken cancellationToken);
}
