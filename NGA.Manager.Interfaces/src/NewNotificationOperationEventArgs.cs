namespace NGA.Manager.Interfaces;

/// <summary>
/// New operations wait for the systray (with none named: for every systray).
/// </summary>
public class NewNotificationOperationEventArgs : EventArgs
{
    public NewNotificationOperationEventArgs()
    {
    }

    public NewNotificationOperationEventArgs(Guid systrayId)
    {
        SystrayId = systrayId;
    }

    public Guid? SystrayId { get; }
}
