using Torritix.TechHub.Plugins.SystemNotification.Events;
using System;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using PInvoke;
using Newtonsoft.Json;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    public class Win32MessageArgument : EventArgs
    {
        public uint Message { get; }
        public UIntPtr WParam { get; }
        public UIntPtr LParam { get; }
        public DateTime Time { get; }

        /// <summary>
        /// Json.NET uses this non-public constructor to rebuild the argument from JSON, matching
        /// parameters to properties by name case-insensitively, so the parameter names must stay in
        /// line with the property names.
        /// </summary>
        [JsonConstructor]
        internal Win32MessageArgument(uint message, UIntPtr wparam, UIntPtr lparam, DateTime time)
        {
            Message = message;
            WParam = wparam;
            LParam = lparam;
            Time = time;
        }
    }

}
