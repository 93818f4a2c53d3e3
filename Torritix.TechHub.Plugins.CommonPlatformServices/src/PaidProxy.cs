/*
 * Forwards diagnostic queries for test results, blocked and supported tests, result history, and
 * feature support and status to the handler at the supplied node with WMI and SW SMI backends.
 * Each getter returns the first item of the handler's result as a BitArray.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    /// <summary>
    /// Implements a proxy for performing paid diagnostic operations and retrieving hardware-related statuses.
    /// This class interacts with various underlying data retrieval mechanisms, such as WMI or SW SMI,
    /// to fetch test results, supported features, and other relevant diagnostic information.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class PaidProxy : BaseProxy, IPaid
    {
        /// <summary>
        /// Both backends share the same logger, and the other slots of the instance set stay
        /// unassigned.
        /// </summary>
        public PaidProxy(
            IDataRetrieverMethodsSet methodSet,
            LinkedListNode<BaseDataRetrieveRequestHandler> handlers,
            IDtpLog log) : base(new DataRetrieverInstanceSet
                               {
                                   WmiInstance = new A3CallerPaid(methodSet.WmiCaller, log),
                                   SwSmiInstance = new A3CallerPaid(methodSet.SwSmiCaller, log),
                               }, handlers)
        {

        }


        public BitArray GetTestsResults()
        {
            // The reference cast returns the handler's BitArray object itself, not a copy, and a
            // null first item comes back as null; First still throws if the result is empty.
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetTestsResults)).First();
        }

        public BitArray GetTestsBlocked()
        {
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetTestsBlocked)).First();
        }

        public BitArray GetTestsSupported()
        {
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetTestsSupported)).First();
        }

        /// <summary>
        /// Like every getter here, this differs from the others only in the operation name passed
        /// to the handler.
        /// </summary>
        public BitArray GetTestsResultsHistory()
        {
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetTestsResultsHistory)).First();
        }

        public BitArray GetFeaturesSupported()
        {
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetFeaturesSupported)).First();
        }

        public BitArray GetFeaturesStatus()
        {
            return (BitArray)Handlers.Value.Execute(Handlers, Instances, nameof(GetFeaturesStatus)).First();
        }
    }
}
