using Newtonsoft.Json;
using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Base class for all types of workflow status. The state transitions are:
    /// <para/>
    /// unknown = initial state
    /// pending
    /// pending->configuring | completed 
    /// configuring->running | error | aborted
    /// running->... depends upon the workflow steps ...
    /// </summary>
    [Serializable]
    public abstract partial class WorkflowStatus
    {
        protected WorkflowStatus(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Status message, if any.
        /// This can come from the exception for error status, or be complementary 
        /// info for the status.
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// Enable polymorphic serialization so Json can always deserialize to the correct instance.
        /// Be sure to also set the JsonSerializerSettings.TypeNameHandling.
        /// </summary>
        public string ToJson()
        {
            // TypeNameHandling.All writes the concrete type name into the JSON. The reader must
            // enable TypeNameHandling too, or it cannot rebuild the subclass.
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
        }

        public override string ToString()
        {
            // Gives the type name, a colon, then Message. A null Message leaves nothing after the
            // colon.
            return GetType().Name + ": " + Message;
        }
    }
}
