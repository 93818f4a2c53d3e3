using Torritix.Obviria.Configuration;

namespace Torritix.Tests.UpdateTelemetry;

/// <summary>
/// The notifications of the process's service state monitor while an instance lives, of one kind.
/// </summary>
public sealed class MonitorNotifications : IDisposable
{
    private readonly string _prefix;
    private readonly ServiceStateMonitor _monitor = StateMonitorFactory.GetInstance();

    public List<string> Payloads { get; } = new();

    public MonitorNotifications(ServiceStateMonitor.SSMNotificationTypes type)
    {
        _prefix = type + ";";
        _monitor.NotificationEvent += OnNotification;
    }

    private void OnNotification(object sender, NotificationEventArgs e)
    {
        if (e.Content.StartsWith(_prefix, StringComparison.Ordinal))
        {
            lock (Payloads) { Payloads.Add(e.Content.Substring(_prefix.Length)); }
        }
    }

    public void Dispose() => _monitor.NotificationEvent -= OnNotification;
}

[CollectionDefinition("ServiceStateMonitor", DisableParallelization = true)]
public sealed class ServiceStateMonitorCollection
{
}
