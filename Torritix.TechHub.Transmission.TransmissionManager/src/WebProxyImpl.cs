/*
 * Wraps an IWebProxy so callers keep one instance while the inner proxy is replaced at runtime.
 */
using System.Net;

namespace Torritix.TechHub.Transmission;

public class WebProxyChangedEventArgs : EventArgs
{
    public WebProxyChangedEventArgs()
    {
    }
}

internal class WebProxyProxy : IWebProxy
{
    private IWebProxy _webProxy;

    public WebProxyProxy(IWebProxy webProxy)
    {
        _webProxy = webProxy;
    }

    public ICredentials Credentials { get => _webProxy.Credentials; set => _webProxy.Credentials = value; }

    public Uri GetProxy(Uri destination)
    {
        return _webProxy.GetProxy(destination);
    }

    public bool IsBypassed(Uri host)
    {
        return _webProxy.IsBypassed(host);
    }

    /// <summary>
    /// Later GetProxy, IsBypassed and Credentials calls go to the new inner proxy.
    /// </summary>
    public void SetWebProxy(IWebProxy webProxy)
    {
        _webProxy = webProxy;
    }
}
