/*
 * Declares what the plugin needs from its host: a log, a session-to-SID lookup, and getters that
 * return the preference, notification preference and notification protocol plugins when called.
 */
using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using System;

namespace NGA.InitializePreferencePlugin
{
    internal interface IInitializePreferencePluginParameters
    {
        ILog Log { get; }

        Func<uint, string> GetSidForSessionIdFunc { get; }

        Func<IPreference> GetPreferencePluginFunc { get; }

        Func<INotificationPreference> GetNotificationPreferencePluginFunc { get; }

        Func<INotificationProtocolURI> GetNotificationProtocolPluginFunc { get; }
    }
}
