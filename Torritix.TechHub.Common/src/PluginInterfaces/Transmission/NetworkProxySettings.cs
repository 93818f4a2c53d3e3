using System.Security;

namespace Torritix.TechHub.Common.PluginInterfaces.Transmission;

/// <summary>
/// A web proxy that a user sets for the transmissions: its host and port, and the domain, user
/// name and password to sign in with, where the proxy asks for them.
/// </summary>
public record NetworkProxySettings(string Host, int Port, string Domain, string Username, SecureString Password);
