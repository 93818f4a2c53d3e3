namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

public class ProxySettingException : Exception
{
    public ProxySettingException(string message) : base(message) { }

    public ProxySettingException(string message, Exception inner) : base(message, inner) { }
}
