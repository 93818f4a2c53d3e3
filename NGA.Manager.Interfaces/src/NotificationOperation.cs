namespace NGA.Manager.Interfaces;

/// <summary>
/// An operation on a notification as the systray receives it; the parameters that its source type names are set.
/// </summary>
public class NotificationOperation : INotificationOperation
{
    public NotificationOperation()
    {
    }

    public NotificationOperation(NotificationParameters notificationParameters, BodyParameters bodyParameters, NotificationDuration? notificationDuration, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.NewNotification, notificationDuration, createDateTime)
    {
        BodyParameters = bodyParameters;
    }

    public NotificationOperation(NotificationParameters notificationParameters, NewNotificationWithButtonsParameters parameters, NotificationDuration? notificationDuration, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.NewNotificationWithButtons, notificationDuration, createDateTime)
    {
        NewNotificationWithButtonsParameters = parameters;
    }

    public NotificationOperation(NotificationParameters notificationParameters, NewProgressBarParameters parameters, NotificationDuration? notificationDuration, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.NewProgressBarNotification, notificationDuration, createDateTime)
    {
        NewProgressBarParameters = parameters;
    }

    public NotificationOperation(NotificationParameters notificationParameters, NewProgressBarWithButtonsParameters parameters, NotificationDuration? notificationDuration, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.NewProgressBarNotificationWithButtons, notificationDuration, createDateTime)
    {
        NewProgressBarWithButtonsParameters = parameters;
    }

    public NotificationOperation(NotificationParameters notificationParameters, UpdateProgressBarParameters parameters, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.UpdateProgressBarNotification, null, createDateTime)
    {
        UpdateProgressBarParameters = parameters;
    }

    /// <summary>
    /// A notification from an XML payload and its bind values.
    /// </summary>
    public NotificationOperation(NotificationParameters notificationParameters, string xmlPayload, NotificationDuration? notificationDuration, Dictionary<string, string>? bindValues, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.NewNotificationWithMetaData, notificationDuration, createDateTime)
    {
        XmlPayload = xmlPayload;
        BindValues = bindValues;
    }

    /// <summary>
    /// New bind values for a notification made from an XML payload.
    /// </summary>
    public NotificationOperation(NotificationParameters notificationParameters, Dictionary<string, string>? bindValues, DateTimeOffset? createDateTime = null)
        : this(notificationParameters, NotificationSourceType.UpdateNotificationWithMetaData, null, createDateTime)
    {
        BindValues = bindValues;
    }

    /// <summary>
    /// A new custom notification or popup, shown by the systray plugin named.
    /// </summary>
    public NotificationOperation(NotificationParameters notificationParameters, Guid sysTrayPluginId, string customNotification, NotificationDuration? notificationDuration, NotificationType notificationType)
        : this(notificationParameters, notificationType == NotificationType.Popup ? NotificationSourceType.NewCustomPopup : NotificationSourceType.NewCustomNotification, notificationDuration, null)
    {
        SysTrayPluginId = sysTrayPluginId;
        CustomNotification = customNotification;
        NotificationType = notificationType;
    }

    /// <summary>
    /// An update of a custom notification or popup.
    /// </summary>
    public NotificationOperation(NotificationParameters notificationParameters, Guid sysTrayPluginId, string customNotification, NotificationType notificationType)
        : this(notificationParameters, notificationType == NotificationType.Popup ? NotificationSourceType.UpdateCustomPopup : NotificationSourceType.UpdateCustomNotification, null, null)
    {
        SysTrayPluginId = sysTrayPluginId;
        CustomNotification = customNotification;
        NotificationType = notificationType;
    }

    /// <summary>
    /// The removal of a notification or popup.
    /// </summary>
    public NotificationOperation(NotificationParameters notificationParameters, NotificationType notificationType)
        : this(notificationParameters, notificationType == NotificationType.Popup ? NotificationSourceType.RemoveCustomPopup : NotificationSourceType.RemoveNotification, null, null)
    {
        NotificationType = notificationType;
    }

    protected NotificationOperation(NotificationParameters notificationParameters, NotificationSourceType notificationSourceType, NotificationDuration? notificationDuration, DateTimeOffset? createDateTime)
    {
        NotificationParameters = notificationParameters;
        NotificationSourceType = notificationSourceType;
        NotificationDuration = notificationDuration;
        CreateDateTime = createDateTime ?? DateTimeOffset.Now;
    }

    public NotificationParameters NotificationParameters { get; set; } = new();

    public NotificationSourceType NotificationSourceType { get; set; }

    public NotificationOperationType NotificationOperationType => NotificationSourceType switch
    {
        NotificationSourceType.UpdateProgressBarNotification or NotificationSourceType.UpdateNotificationWithMetaData
            or NotificationSourceType.UpdateCustomNotification or NotificationSourceType.UpdateCustomPopup => NotificationOperationType.UpdateNotification,
        NotificationSourceType.RemoveNotification or NotificationSourceType.RemoveCustomPopup => NotificationOperationType.RemoveNotification,
        _ => NotificationOperationType.NewNotification,
    };

    public NotificationDuration? NotificationDuration { get; set; }

    public DateTimeOffset CreateDateTime { get; set; }

    public NotificationType NotificationType { get; set; }

    public BodyParameters? BodyParameters { get; set; }

    public NewNotificationWithButtonsParameters? NewNotificationWithButtonsParameters { get; set; }

    public NewProgressBarParameters? NewProgressBarParameters { get; set; }

    public NewProgressBarWithButtonsParameters? NewProgressBarWithButtonsParameters { get; set; }

    public UpdateProgressBarParameters? UpdateProgressBarParameters { get; set; }

    public string? XmlPayload { get; set; }

    public Dictionary<string, string>? BindValues { get; set; }

    public Guid SysTrayPluginId { get; set; }

    public string? CustomNotification { get; set; }

    public bool IsExpiredNewOperation() =>
        NotificationOperationType == NotificationOperationType.NewNotification
        && NotificationDuration is not null
        && DateTimeOffset.Now > NotificationDuration.CacheDuration;
}
