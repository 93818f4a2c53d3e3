/*
 * Wraps a configuration object from a separately loaded client library and reaches it only through
 * reflection. The static constructor loads the library file, finds the configuration type and
 * caches one PropertyInfo per forwarded member. The other wrapper types read
 * MessageClientAssembly, so touching any of them runs this load first. Each instance creates one
 * back-end object, and most properties read and write it directly, so their values live only
 * there. UserProxy and _sdkLogConfig instead keep the wrapper locally and push its Original into
 * the back-end; Original is what QueueMessageClient.GetInstance hands to the library.
 */
using System;
using System.IO;
using System.Reflection;

namespace Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient
{
    /// <summary>
    /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html">MessageClientConfiguration</a>
    /// </summary>
    public sealed class MessageClientConfiguration
    {
        /// <summary>
        /// special assembly can be tracked from this variable
        /// </summary>
        public static Assembly MessageClientAssembly { get; private set; }

        /// <summary>
        /// Joined to AppDomain.CurrentDomain.BaseDirectory rather than the working directory, so
        /// the file must sit in the application's base directory.
        /// </summary>
        private const string PLATINUM_MESSAGE_CLIENT_DLL = "Torritix.Pla.P1.MessageClient.dll";

        /// <summary>
        /// These handles are resolved once per AppDomain. GetProperty returns null for a missing
        /// name, so a property absent from the back-end type throws NullReferenceException only
        /// when its wrapper property is used, not at load.
        /// </summary>
        private static readonly Type _OriginalType;
        private static readonly PropertyInfo _WebSvcEndPointPropertyInfo;
        private static readonly PropertyInfo _SecretKeyPropertyInfo;
        private static readonly PropertyInfo _ApiKeyPropertyInfo;
        private static readonly PropertyInfo _TimeoutPropertyInfo;
        private static readonly PropertyInfo _IsValidConfigurationPropertyInfo;
        private static readonly PropertyInfo _UserProxyPropertyInfo;
        private static readonly PropertyInfo _ApplicationVersionPropertyInfo;
        private static readonly PropertyInfo _SDKLogConfigVersionPropertyInfo;
        private static readonly PropertyInfo _SDKFolderPath;

        /// <summary>
        /// Any exception here, such as a missing file, becomes a TypeInitializationException. After
        /// that, every use of this type rethrows it, and so does every wrapper that reads
        /// MessageClientAssembly.
        /// </summary>
        static MessageClientConfiguration()
        {
            MessageClientAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PLATINUM_MESSAGE_CLIENT_DLL));
            // GetType returns null for an unknown name, and the GetProperty calls that follow
            // would then throw.
            _OriginalType = MessageClientAssembly.GetType("Torritix.Pla.P1.MessageClient.MessageClientConfiguration");
            _WebSvcEndPointPropertyInfo = _OriginalType.GetProperty("WebSvcEndPoint");
            _SecretKeyPropertyInfo = _OriginalType.GetProperty("SecretKey");
            _ApiKeyPropertyInfo = _OriginalType.GetProperty("ApiKey");
            _TimeoutPropertyInfo = _OriginalType.GetProperty("Timeout");
            _IsValidConfigurationPropertyInfo = _OriginalType.GetProperty("IsValidConfiguration");
            _UserProxyPropertyInfo = _OriginalType.GetProperty("UserProxy");
            _ApplicationVersionPropertyInfo = _OriginalType.GetProperty("ApplicationVersion");
            _SDKLogConfigVersionPropertyInfo = _OriginalType.GetProperty("SDKLogConfig");
            _SDKFolderPath = _OriginalType.GetProperty("FolderPath");
        }

        /// <summary>
        /// The back-end configuration instance, created once in the constructor and never replaced,
        /// so every forwarded property acts on the same object.
        /// </summary>
        private readonly object _Original;
        /// <summary>
        /// Local copies for the two properties whose values are wrapper objects. Their getters
        /// return these copies, not back-end values, so they stay null until set through this
        /// wrapper.
        /// </summary>
        private ProxySettings userProxy;
        private SDKLogs _SDKLogConfig;

        /// <summary>
        /// Gets the actual back-end instance.
        /// </summary>
        public object Original => _Original;

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#WebSvcEndPoint">WebSvcEndPoint</a>
        /// </summary>
        public string WebSvcEndPoint
        {
            get { return (string)_WebSvcEndPointPropertyInfo.GetValue(_Original); }
            set { _WebSvcEndPointPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#SecretKey">SecretKey</a>
        /// </summary>
        public string SecretKey
        {
            get { return (string)_SecretKeyPropertyInfo.GetValue(_Original); }
            set { _SecretKeyPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#ApiKey">ApiKey</a>
        /// </summary>
        public string ApiKey
        {
            get { return (string)_ApiKeyPropertyInfo.GetValue(_Original); }
            set { _ApiKeyPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#Timeout">Timeout</a>
        /// </summary>
        public int Timeout
        {
            // The unboxing cast needs the back-end value to be exactly an int; any other numeric
            // type throws InvalidCastException.
            get { return (int)_TimeoutPropertyInfo.GetValue(_Original); }
            set { _TimeoutPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#IsValidConfiguration">IsValidConfiguration</a>
        /// </summary>
        public bool IsValidConfiguration => (bool)_IsValidConfigurationPropertyInfo.GetValue(_Original);

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#UserProxy">UserProxy</a>
        /// </summary>
        public ProxySettings UserProxy
        {
            get { return userProxy; }
            set
            {
                // The field is stored before the back-end is updated. With a null value the field
                // becomes null, and then value.Original throws NullReferenceException.
                userProxy = value;
                // Hands the back-end property the library's own proxy-settings object held by the
                // wrapper, not the wrapper itself.
                _UserProxyPropertyInfo.SetValue(_Original, value.Original);
            }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#ApplicationVersion">ApplicationVersion</a>
        /// </summary>
        public string ApplicationVersion
        {
            get { return (string)_ApplicationVersionPropertyInfo.GetValue(_Original); }
            set { _ApplicationVersionPropertyInfo.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#SDKLogConfig">SDKLogConfig</a>
        /// </summary>
        public SDKLogs _sdkLogConfig
        {
            get { return _SDKLogConfig; }
            set
            {
                // Same order as UserProxy: the wrapper is kept locally first, then its SDKLogs
                // back-end object is written to the library's SDKLogConfig property.
                _SDKLogConfig = value;
                _SDKLogConfigVersionPropertyInfo.SetValue(_Original, value.Original);
            }
        }
        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#FolderPath">FolderPath</a>
        /// </summary>
        public string FolderPath
        {
            get { return (string)_SDKFolderPath.GetValue(_Original); }
            set { _SDKFolderPath.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.MessageClientConfiguration.html#ctor">MessageClientConfiguration Constructor</a>
        /// </summary>
        public MessageClientConfiguration()
        {
            // Needs a public parameterless constructor on the back-end type. Each wrapper gets its
            // own back-end object, which starts with whatever defaults that type sets.
            _Original = Activator.CreateInstance(_OriginalType);
        }
    }
}
