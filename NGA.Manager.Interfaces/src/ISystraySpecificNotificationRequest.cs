namespace NGA.Manager.Interfaces;

/// <summary>
/// Notification requests for a named systray and priority, for one user (sid) or every user.
/// </summary>
public interface ISystraySpecificNotificationRequest
{
    Task<Guid> NewNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleBodyParameters localeBodyParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewNotificationAsync(Guid pluginId, Guid systrayId, LocaleBodyParameters localeBodyParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewNotificationWithButtonsForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationWithButtonsParameters localeNewNotificationWithButtonsParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewNotificationWithButtonsAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationWithButtonsParameters localeNewNotificationWithButtonsParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewProgressBarNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarParameters localeNewProgressBarParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewProgressBarNotificationAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarParameters localeNewProgressBarParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewProgressBarNotificationWithButtonsForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarWithButtonsParameters localeNewProgressBarWithButtonsParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewProgressBarNotificationWithButtonsAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarWithButtonsParameters localeNewProgressBarWithButtonsParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateProgressBarNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateProgressBarParameters localeUpdateProgressBarParameters, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateProgressBarNotificationAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateProgressBarParameters localeUpdateProgressBarParameters, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewNotificationFromMetaDataForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationFromMetaData localeNewNotificationFromMetaData, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewNotificationFromMetaDataAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationFromMetaData localeNewNotificationFromMetaData, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateNotificationFromMetaDataForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateNotificationFromMetaData localeUpdateNotificationFromMetaData, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateNotificationFromMetaDataAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateNotificationFromMetaData localeUpdateNotificationFromMetaData, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewCustomNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewCustomNotificationAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateCustomNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateCustomNotificationAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task RemoveNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task RemoveNotificationAsync(Guid pluginId, Guid systrayId, Guid notificationId, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewCustomPopupForAllSidsAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task<Guid> NewCustomPopupAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateCustomPopupForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task UpdateCustomPopupAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task RemoveCustomPopupForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, NotificationPriority notificationPriority, CancellationToken cancellationToken);
    Task RemoveCustomPopupAsync(Guid pluginId, Guid systrayId, Guid notificationId, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken);
}
