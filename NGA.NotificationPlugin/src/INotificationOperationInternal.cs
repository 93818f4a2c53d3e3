/*
 * Extends INotificationOperation with the content used to build a notification: a default value
 * for each of seven parameter kinds, plus a dictionary per kind keyed by CultureInfo.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Interfaces;
using System.Collections.Generic;
using System.Globalization;

namespace NGA.NotificationPlugin
{
    public interface INotificationOperationInternal : INotificationOperation
    {
        /// <summary>
        /// Default values, one per kind; each has a matching Localized property below with the same
        /// value type.
        /// </summary>
        BodyParameters DefaultBodyParameters { get; }
        NewNotificationWithButtonsParameters DefaultNewNotificationWithButtonsParameters { get; }
        NewProgressBarParameters DefaultNewProgressBarParameters { get; }
        NewProgressBarWithButtonsParameters DefaultNewProgressBarWithButtonsParameters { get; }
        UpdateProgressBarParameters DefaultUpdateProgressBarParameters { get; }
        string DefaultXmlPayload { get; }
        Dictionary<string, string> DefaultBindValues { get; }

        /// <summary>
        /// Per-culture counterparts of the defaults above, in the same order. The dictionaries are
        /// exposed directly, so anyone holding the interface can change their contents.
        /// </summary>
        Dictionary<CultureInfo, BodyParameters> LocalizedBodyParameters { get; }
        Dictionary<CultureInfo, NewNotificationWithButtonsParameters> LocalizedNewNotificationWithButtonsParameters { get; }
        Dictionary<CultureInfo, NewProgressBarParameters> LocalizedNewProgressBarParameters { get; }
        Dictionary<CultureInfo, NewProgressBarWithButtonsParameters> LocalizedNewProgressBarWithButtonsParameters { get; }
        Dictionary<CultureInfo, UpdateProgressBarParameters> LocalizedUpdateProgressBarParameters { get; }
        Dictionary<CultureInfo, string> LocalizedXmlPayload { get; }
        Dictionary<CultureInfo, Dictionary<string, string>> LocalizedBindValues { get; }
    }
}
