/*
 * Base for device manager plugins. It keeps one device context manager per device manager context
 * and forwards property, registration, key and agent-id access to it, throwing
 * InvalidContextException for unknown contexts. It also tracks the plugin condition under a shared
 * lock and raises a change event on each change until the condition reaches stopped. It resolves
 * the device service tag from memory, WMI-sourced properties and SMBIOS. A context must be added
 * to DeviceManagers before any accessor is called for it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Exceptions;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Security;
using Microsoft;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common
{
    public abstract class DeviceManagerBase : IFrameworkPluginConditionNotification, IDeviceManagerBase
    {
        private PluginCondition _PluginCondition;
        protected readonly IAgent _Agent;
        protected readonly ILog _Log;
        private readonly ISmBiosReader _smBiosReader;

        /// <summary>
        /// Entries are keyed by context using the key's equality, and FindDeviceManagerContext
        /// reads them under _PluginSyncObject.
        /// </summary>
        internal Dictionary<IDeviceManagerContext, IDeviceContextManager> DeviceManagers { get; } =
            new Dictionary<IDeviceManagerContext, IDeviceContextManager>();

        public string ServiceTag { get; internal set; }

        protected readonly object _PluginSyncObject = new object();

        protected DeviceManagerBase(IAgent agent, string logId, ISmBiosReader smBiosReader)
        {
            Requires.NotNull(agent, nameof(agent));
            _Agent = agent;
            if (smBiosReader == null) throw new ArgumentNullException(nameof(smBiosReader));
            _Log = _Agent.CreateLogger(logId, typeof(DeviceManagerBase));
            Assumes.NotNull(_Log);

            _smBiosReader = smBiosReader;
            // Starting in the created condition means CurrentConditionAsync has a value before any
            // transition.
            _PluginCondition = new CreatedPluginCondition();
        }

        protected virtual PluginCondition PluginCondition
        {
            get
            {
                lock (_PluginSyncObject)
                {
                    return _PluginCondition;
                }
            }
            set
            {
                lock (_PluginSyncObject)
                {
                    // Stopped is terminal: once it is stored, later assignments are ignored and no
                    // further change event is raised.
                    if (_PluginCondition is PluginStoppedCondition) return;
                    _PluginCondition = value;

                    if (PluginConditionChangeHandler == null)
                        return;

                    // The handler is raised through AsyncFireAndForget while the lock is still
                    // held, with this instance as sender.
                    PluginConditionChangeHandler.AsyncFireAndForget(
                        this,
                        EventArgs.Empty);
                }
            }
        }

        public event EventHandler PluginConditionChangeHandler;

        public Task<PluginCondition> CurrentConditionAsync()
        {
            // Returns an already completed task that wraps the condition read under the lock.
            return Task.FromResult(PluginCondition);
        }

        /// <summary>
        /// Keeps the service tag already held in memory when present; otherwise takes the tag reported
        /// in the device properties (WMI) and prefers the tag read from SMBIOS when that one is usable.
        /// A mismatch between the WMI and SMBIOS tags is logged.
        /// </summary>
        protected bool RetrieveServiceTag(IDeviceProperties devProperties)
        {
            // A valid tag already in memory wins, so WMI and SMBIOS are consulted only until a tag
            // has been stored.
            if (ServiceTagIsValid(ServiceTag, "memory"))
            {
                return true;
            }

            var tagFromWmi = devProperties?.ServiceTag;
            if (ServiceTagIsValid(tagFromWmi, "WMI"))
            {
                ServiceTag = tagFromWmi;
            }
            // SMBIOS is read even when WMI gave a tag, and a non-blank SMBIOS tag replaces it. For
            // example, WMI "ABC1234" with a blank SMBIOS tag keeps "ABC1234", while two non-blank
            // tags keep the SMBIOS one.
            var tagFromSmbios = new SmBiosServiceTag(_smBiosReader).GetServiceTag(_Log);
            if (ServiceTagIsValid(tagFromSmbios, "SMBIOS"))
            {
                ServiceTag = tagFromSmbios;
            }
            // The comparison is case-insensitive and invariant, so "abc1234" against "ABC1234" is
            // not reported. A null on one side only counts as a mismatch, but two nulls do not.
            if (string.Compare(tagFromWmi, tagFromSmbios, true, CultureInfo.InvariantCulture) != 0)
            {
                _Log.Warning("Service Tag does not match between WMI and SMBIOS");
            }
            // Returns true whenever any source produced a non-blank tag, even one that did not
            // match the expected pattern.
            return !string.IsNullOrWhiteSpace(ServiceTag);
        }

        /// <summary>
        /// Any non-blank value is accepted; the pattern only changes which message is logged.
        /// </summary>
        private bool ServiceTagIsValid(string serviceTag, string source)
        {
            if (string.IsNullOrWhiteSpace(serviceTag))
            {
                _Log.Warning($"Service Tag from {source} ({serviceTag}) is not invalid");
                return false;
            }

            // Expects seven characters: a leading uppercase letter or digit, then six uppercase
            // letters or digits that exclude A, E, I, O and U. For example, "7XKB2M4" matches,
            // while "7XKA2M4" and lowercase input do not.
            if (!Regex.IsMatch(serviceTag, "^[A-Z0-9][B-DF-HJ-NP-TV-Z0-9]{6}$"))
            {
                _Log.Warning($"Service Tag from {source} ({serviceTag}) may be invalid");
            }
            else
            {
                _Log.Warning($"Service Tag from {source} ({serviceTag}) is valid");
            }
            return true;
        }

        public void SetDeviceProperties(IDeviceManagerContext deviceManagerContext,
            IDeviceProperties deviceProperties)
        {
            // A null context reaches the dictionary lookup, which throws ArgumentNullException.
            var instance = FindDeviceManagerContext(deviceManagerContext);
            instance.DeviceProperties = deviceProperties;
        }

        /// <summary>
        ///     Typically called at registration time when required properties are already known
        ///     Though called repeatedly, as needed for updated values
        /// </summary>
        public IDeviceProperties GetDeviceProperties(IDeviceManagerContext deviceManagerContext)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            // Returns whatever was last set for the context, possibly null; nothing is gathered
            // here.
            return instance.DeviceProperties;
        }

        /// <summary>
        ///     Set the DeviceRegistration object used for the given context.
        /// </summary>
        public void SetDeviceRegistration(IDeviceManagerContext deviceManagerContext,
            IDeviceRegistration deviceRegistration)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            // Assigning through the context manager rewires its response subscription and resets
            // its registration status.
            instance.DeviceRegistration = deviceRegistration;
        }

        public IDeviceRegistration GetDeviceRegistration(IDeviceManagerContext deviceManagerContext)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            return instance.DeviceRegistration;
        }

        public bool IsRegistered(IDeviceManagerContext deviceManagerContext)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            return instance.IsRegistered;
        }

        public PinnedArray<byte> ServerPublicKey(IDeviceManagerContext deviceManagerContext)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            return instance.ServerPublicKey;
        }

        public Guid AgentId(IDeviceManagerContext deviceManagerContext)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            // Returns Guid.Empty until the context's registration reports a success response.
            return instance.AgentId;
        }

        public void SetPiiObfuscationSeed(IDeviceManagerContext deviceManagerContext,
            PinnedArray<byte> piiObfuscationSeed)
        {
            if (deviceManagerContext == null)
                throw new ArgumentNullException(nameof(deviceManagerContext));
            var instance = FindDeviceManagerContext(deviceManagerContext);
            instance.PiiObfuscationSeed = piiObfuscationSeed;
        }

        /// <summary>
        /// For a context not in DeviceManagers, logs an error and then throws
        /// InvalidContextException. The returned manager is used outside the lock, so its own
        /// members are not guarded by it.
        /// </summary>
        internal IDeviceContextManager FindDeviceManagerContext(IDeviceManagerContext deviceManagerContext)
        {
            IDeviceContextManager manager = null;
            lock (_PluginSyncObject)
            {
                if (!DeviceManagers.TryGetValue(deviceManagerContext, out manager))
                {
                    _Log.Error($"No DeviceManagerPlugin was found for the given context {deviceManagerContext}");

                    throw new InvalidContextException(
                        $"No DeviceManagerPlugin was found for the given context {deviceManagerContext}");
                }
            }

            return manager;
        }
    }
}
