/*
 * Wraps the client library's proxy-settings object through reflection, following the same pattern
 * as MessageClientConfiguration. Its static constructor reads
 * MessageClientConfiguration.MessageClientAssembly, so the library is loaded there first, and then
 * caches one PropertyInfo per forwarded property. Each instance creates its own back-end object,
 * and every property reads or writes that object directly. Original is what the UserProxy setter
 * of MessageClientConfiguration passes to the library.
 */
using System;
using System.Net;
using System.Reflection;

namespace Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient
{
    /// <summary>
    /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html">ProxySettings</a>
    /// </summary>
    public sealed class ProxySettings
    {
        /// <summary>
        /// Resolved once per AppDomain. A name missing from the back-end type leaves its handle
        /// null, which throws only when that wrapper property is used.
        /// </summary>
        private static readonly Type _OriginalType;
        private static readonly PropertyInfo _ProxyUriPropertyInfo;
        private static readonly PropertyInfo _UsernamePropertyInfo;
        private static readonly PropertyInfo _PasswordPropertyInfo;
        private static readonly PropertyInfo _DomainPropertyInfo;
        private static readonly PropertyInfo _ProxyPropertyInfo;

        static ProxySettings()
        {
            _OriginalType = MessageClientConfiguration.MessageClientAssembly.GetType("Torritix.Pla.P1.MessageClient.ProxySettings");
            _ProxyUriPropertyInfo = _OriginalType.GetProperty("ProxyUri");
            _UsernamePropertyInfo = _OriginalType.GetProperty("Username");
            _PasswordPropertyInfo = _OriginalType.GetProperty("Password");
            _DomainPropertyInfo = _OriginalType.GetProperty("Domain");
            _ProxyPropertyInfo = _OriginalType.GetProperty("Proxy");
        }

        /// <summary>
        /// Created in the constructor and never replaced; all values live in this object, not in
        /// the wrapper.
        /// </summary>
        private readonly object _Original;

        /// <summary>
        /// Gets the actual back-end instance.
        /// </summary>
        public object Original => _Original;

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html#ProxyUri">ProxyUri</a>
        /// </summary>
        public Uri ProxyUri
        {
            // These are reference-type casts, so a null back-end value comes back as null instead
            // of throwing.
            get { return (Uri)_ProxyUriPropertyInfo.GetValue(_Original); }
            set { _ProxyUriPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html#Username">Username</a>
        /// </summary>
        public string Username
        {
            get { return (string)_UsernamePropertyInfo.GetValue(_Original); }
            set { _UsernamePropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html#Password">Password</a>
        /// </summary>
        public string Password
        {
            get { return (string)_PasswordPropertyInfo.GetValue(_Original); }
            set { _PasswordPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html#Domain">Domain</a>
        /// </summary>
        public string Domain
        {
            get { return (string)_DomainPropertyInfo.GetValue(_Original); }
            set { _DomainPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html#Proxy">Proxy</a>
        /// </summary>
        public IWebProxy Proxy
        {
            get { return (IWebProxy)_ProxyPropertyInfo.GetValue(_Original); }
            set { _ProxyPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.ProxySettings.html#ctor">ProxySettings Constructor</a>
        /// </summary>
        public ProxySettings()
        {
            // Needs a public parameterless constructor on the back-end type.
            _Original = Activator.CreateInstance(_OriginalType);
        }
    }
}
