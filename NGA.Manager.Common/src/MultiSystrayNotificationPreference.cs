/*
 * Holds, for each Guid, an on/off flag per notification priority, serialized with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NGA.Manager.Interfaces;

namespace NGA.Manager.Common;
public class MultiSystrayNotificationPreference
{
    /// <summary>
    /// There is no initializer, so this stays null until it is assigned or deserialized.
    /// </summary>
    [JsonProperty]
    public Dictionary<Guid, Dictionary<NotificationPriority, bool>> ReceiveNotificationsDictionary { get; set; }
}
