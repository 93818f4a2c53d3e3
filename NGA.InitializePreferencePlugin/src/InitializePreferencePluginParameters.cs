/*
 * Holds the host-supplied log and delegates that the plugin reads once in its constructor. The
 * properties are get-only, so only a constructor of this partial class can assign them.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Plugins;
using Torritix.Client.Framework.Interfaces;
using NGA.Manager.Interfaces;
using System;

namespace NGA.InitializePreferencePlugin
{
    internal partial class InitializePreferencePluginParameters : IInitializePreferencePluginParameters
    {
        public ILog Log { get; }

        public Func<uint, string> GetSidForSessionIdFunc { get; }

        public Func<IPreference> GetPreferencePluginFunc { get;}

        public Func<INotificationPreference> GetNotificationPreferencePluginFunc { get;}

        public Func<INotificationProtocolURI> GetNotificationProtocolPluginFunc { get;}
    }
}
