using System;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Transmission;

/// <summary>
/// Raises <see cref="WebProxyChanged"/> when the system's proxy settings may have changed: when the
/// proxy connection settings in the registry change, when a user session changes, and once at
/// <see cref="Initialize"/>.
/// </summary>
internal class WebProxyWatcher : IDisposable
{
    private const string ProxySettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\Connections";

    private const string SessionChangeEventId = "{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}";

    private readonly IAgent _agent;
    private readonly IConfigurationManager _configurationManager;
    private readonly IDtpLog _logger;
    private IDisposable _proxySettingsWatch;
    private bool _disposed;

    public WebProxyWatcher(IAgent agent, IConfigurationManager configurationManager, IDtpLog logger)
    {
        _agent = agent;
        _configurationManager = configurationManager;
        _logger = logger;
    }

    public event EventHandler<WebProxyChangedEventArgs> WebProxyChanged;

    public virtual void Initialize()
    {
        try
        {
            _proxySettingsWatch = _configurationManager.Watch(ProxySettingsKey, null, (_, _, _) => OnWebProxyChanged());
        }
        catch (Exception ex)
        {
            // Without the watch, the proxy is still read at start, at session changes and on refresh.
            _logger.Error(ex, "Failed to watch the proxy settings.");
        }

        _agent?.RegisterForEvent(SessionChangeEventId, OnSessionChange);
        OnWebProxyChanged();
    }

    public virtual void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _proxySettingsWatch?.Dispose();
    }

    private void OnSessionChange(object sender, EventManagerArgs e)
    {
        OnWebProxyChanged();
    }

    private void OnWebProxyChanged()
    {
        if (!_disposed)
        {
            WebProxyChanged?.Invoke(this, new WebProxyChangedEventArgs());
        }
    }
}
