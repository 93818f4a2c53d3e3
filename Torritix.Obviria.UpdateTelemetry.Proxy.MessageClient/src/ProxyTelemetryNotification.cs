/*
 * Keeps a snapshot of the custom proxy settings from the user settings and reports changes through
 * a shared service state monitor. Construction copies the server, the port and, when enabled, the
 * authentication values, unless the settings select the default proxy.
 * UpdateProxySettingsIfChanged compares the snapshot with the current settings, refreshes what
 * differs and returns true at the first difference. ProxyTelemetryChanged then turns the snapshot
 * into ProxyInfoEventArgs and sends it as a ProxyChanged message followed by JSON, unless building
 * the proxy URI failed.
 */
using Torritix.Obviria.Configuration;
using Torritix.Obviria.FrameworkCore;
using Torritix.Obviria.FrameworkCore.IO;
using Torritix.Obviria.FrameworkCore.Serialization;
using Torritix.Obviria.Logger;
using Torritix.Obviria.Update;
using System;

namespace Torritix.Obviria.UpdateTelemetry.Proxy
{
    public class ProxyTelemetryNotification
    {
        private static readonly ILog _Logger;
        /// <summary>
        /// A single monitor from StateMonitorFactory, shared by all instances.
        /// </summary>
        private static readonly ServiceStateMonitor _monitor;
        /// <summary>
        /// Rebuilt on every ProxyTelemetryChanged call.
        /// </summary>
        private ProxyInfoEventArgs ProxyInfoEventArgs;

        public int? Port { get; set; }

        public bool UseAuthentication { get; set; }

        public string Server { get; set; } = string.Empty;

        /// <summary>
        /// Starts as true, so an instance built while the default proxy is selected holds no
        /// server, port or credentials.
        /// </summary>
        public bool UseDefaultProxy { get; set; } = true;

        public string UserName { get; set; } = string.Empty;

        public string EncryptedCredential { get; set; } = string.Empty;

        static ProxyTelemetryNotification()
        {
            ProxyTelemetryNotification._Logger = LogManager.GetLogger(typeof (ProxyTelemetryNotification));
            ProxyTelemetryNotification._monitor = StateMonitorFactory.GetInstance();
        }

        public ProxyTelemetryNotification()
        {
            // With the default proxy selected, the snapshot keeps its initial values: empty
            // strings, a null port and authentication off.
            if ((bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseDefaultProxy)
                return;
            // Also copies UseDefaultProxy from the settings, which is false at this point.
            this.UpdateProxyServerSettings();
            if (!(bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseAuthentication)
                return;
            this.UpdateProxyAuthenticationSettings();
        }

        public static ProxyTelemetryNotification LoadFromRegistry()
        {
            return new ProxyTelemetryNotification();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first change: the default-proxy toggle, then
        /// server or port, then the authentication toggle, then user name or credential. For
        /// example, with a cached port of 8080 and settings holding 3128, the server settings are
        /// reloaded, authentication is reloaded or cleared to match, and true is returned.
        /// </summary>
        public bool UpdateProxySettingsIfChanged()
        {
            if (this.UseDefaultProxy != (bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseDefaultProxy)
            {
                if ((bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseDefaultProxy)
                {
                    // Switching to the default proxy discards the whole custom snapshot;
                    // ClearProxyServerSettings also sets UseDefaultProxy back to true.
                    this.ClearProxyServerSettings();
                    this.ClearProxyAuthenticationSettings();
                }
                else
                {
                    this.UpdateProxyServerSettings();
                    if ((bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseAuthentication)
                        this.UpdateProxyAuthenticationSettings();
                    else
                        this.ClearProxyAuthenticationSettings();
                }
                return true;
            }
            // The remaining checks apply only to a custom proxy; with the default proxy nothing
            // more is compared and false is returned.
            if (!this.UseDefaultProxy)
            {
                // Port is compared as int?, so two null ports count as equal, and null against a
                // number counts as a change.
                if (this.Server != (string) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.Server
                    || this.Port != (int?) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.Port)
                {
                    this.UpdateProxyServerSettings();
                    if ((bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseAuthentication)
                        this.UpdateProxyAuthenticationSettings();
                    else
                        this.ClearProxyAuthenticationSettings();
                    return true;
                }
                if (this.UseAuthentication != (bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseAuthentication)
                {
                    if ((bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseAuthentication)
                        this.UpdateProxyAuthenticationSettings();
                    else
                        this.ClearProxyAuthenticationSettings();
                    return true;
                }
                // Credentials are compared only while authentication is on; when it is off they
                // stay cleared.
                if (this.UseAuthentication)
                {
                    if (this.UserName != (string) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.ProxyAuthentication.UserName
                        || this.EncryptedCredential != (string) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.ProxyAuthentication.Credential)
                    {
                        this.UpdateProxyAuthenticationSettings();
                        return true;
                    }
                }
            }
            return false;
        }

        public void ProxyTelemetryChanged()
        {
            // The enum member's name becomes the message prefix before the ';' separator.
            string notificationType = ServiceStateMonitor.SSMNotificationTypes.ProxyChanged.ToString();
            this.ProxyInfoEventArgs = new ProxyInfoEventArgs();
            // With the default proxy, no address or credentials are filled in, and the args are
            // sent as ProxyInfoEventArgs constructs them unless their initial Action is Error.
            if (!this.UseDefaultProxy)
                this.CreateProxyInfoFromCachedData(this.ProxyInfoEventArgs);
            if (this.ProxyInfoEventArgs.Action != ProxyAction.Error)
            {
                string message = notificationType + ";" + Json.SerializeJSON<ProxyInfoEventArgs>(this.ProxyInfoEventArgs);
                ProxyTelemetryNotification._monitor.SendNotification(message);
            }
            else
                ProxyTelemetryNotification._Logger.Error("Failed to trigger ProxyChanged Event");
        }

        public void CreateProxyInfoFromCachedData(ProxyInfoEventArgs ProxyInfoEventArgs)
        {
            Uri proxyUri;
            // The callback logs any exception that MakeProxyUri reports; both the return code and
            // the out URI are checked below.
            ProxyUriUtility.ReturnCodes returnCodes = ProxyUriUtility.MakeProxyUri(this.Server, this.Port, exc => ProxyTelemetryNotification._Logger.Error(exc.Message, exc), out proxyUri);
            // A null URI or any code other than SUCCESS marks the args as Error, and
            // ProxyTelemetryChanged then logs instead of sending.
            if (proxyUri == null || returnCodes != ProxyUriUtility.ReturnCodes.SUCCESS)
            {
                ProxyTelemetryNotification._Logger.Error(string.Format("Attempting to create a Proxy URI failed with result = {0}", returnCodes));
                ProxyInfoEventArgs.Action = ProxyAction.Error;
            }
            else
            {
                ProxyInfoEventArgs.Address = proxyUri;
                ProxyInfoEventArgs.Action = ProxyAction.Set;
                // User name and credential are copied whether or not authentication is on; the
                // initializers and ClearProxyAuthenticationSettings leave them empty when it is
                // off. The credential is passed on exactly as stored.
                ProxyInfoEventArgs.UserName = this.UserName;
                ProxyInfoEventArgs.Credential = this.EncryptedCredential;
            }
        }

        /// <summary>
        /// Returns the server part to the state of an instance built while the default proxy is
        /// selected.
        /// </summary>
        public void ClearProxyServerSettings()
        {
            this.Server = string.Empty;
            this.Port = new int?();
            this.UseDefaultProxy = true;
        }

        public void ClearProxyAuthenticationSettings()
        {
            this.UserName = string.Empty;
            this.EncryptedCredential = string.Empty;
            this.UseAuthentication = false;
        }

        public void UpdateProxyServerSettings()
        {
            this.Server = (string) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.Server;
            this.Port = (int?) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.Port;
            this.UseDefaultProxy = (bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseDefaultProxy;
        }

        public void UpdateProxyAuthenticationSettings()
        {
            // UseAuthentication is copied along with user name and credential, so afterwards all
            // three match the settings.
            this.UserName = (string) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.ProxyAuthentication.UserName;
            this.EncryptedCredential = (string) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.ProxyAuthentication.Credential;
            this.UseAuthentication = (bool) Torritix.Obviria.UserSettings.Configuration.Settings.General.CustomProxySettings.UseAuthentication;
        }
    }
}
