/*
 * Defines the commands the host sends to the user process; each subclass fixes its name and
 * whether HostCommander waits for a reply.
 */
using System;

using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins.UserProcessProxy
{
    public abstract class BaseUserProcessCommand
    {
        public virtual String Name { get; }
        public virtual Boolean IsResponseRequired { get; }

        /// <summary>
        /// HostCommander assigns a fresh Guid on each send, and the reply must carry the same
        /// value.
        /// </summary>
        public Guid RequestId { get; set; }
    }

    public class CollectDataCommand : BaseUserProcessCommand
    {
        public const string CmdName = "CollectData";
        public override string Name => CmdName;

        public DatatypeId DatatypeId;
        public ItemId ItemId;
        public UserSessionAttribute.UserIdentity ExecutionIdentity;

        public override bool IsResponseRequired => true;
    }

    public class StopProcessCommand : BaseUserProcessCommand
    {
        public const string CmdName = "StopProcess";
        public override string Name => CmdName;

        public override bool IsResponseRequired => false;
    }
}
