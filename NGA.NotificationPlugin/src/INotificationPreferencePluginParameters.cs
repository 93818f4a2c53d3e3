/*
 * Narrower dependency bundle for preference handling: logging, mapping a numeric session id to a
 * sid, and factories for the preference plugin and the caller context.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Interfaces;
using NGA.Manager.Interfaces;
using System;

namespace NGA.NotificationPlugin
{
    internal interface INotificationPreferencePluginParameters
    {
        ILog Log { get; }
        Func<uint, string> GetSidForSessionIdFunc { get; }
        Func<IPreference> GetPreferencePluginFunc { get; }
        Func<IAsyncDataAccessor<ICallerContext>> GetCallerContextFunc { get; }
    }
}
