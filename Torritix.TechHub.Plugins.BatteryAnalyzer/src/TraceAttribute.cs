using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;

/* 
 * Trace Attribute
 * 
 * This attribute tags field variable of the AnalysisProcess derived class so 
 * the FieldTracer class instance can be attached to the variable.
 */

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Tags a field for before and after value logging on each processed sample.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    
    public class TraceAttribute : Attribute
    {
    }
}
