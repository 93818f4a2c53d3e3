using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(Id, Name, Description)]
    public class ModernStandbyAlerter : BaseAlerterPlugin
    {
        // Your Module ID goes here so that it is easier to maintain
        private const string Id = "{5631e937-0d15-46d0-9979-8a28d9db5e9e}";

        // Your Module name goes here so that it is easier to maintain
        private const string Name = "Modern Standby Alerter Plugin";


        // Your Alerter LogId abbreviation
        private const string LogId = "MsbAlrt";

        // Your Alerter Description goes here so that it is easier to maintain
        private const string Description = "Modern Standby Alerter";


        public ModernStandbyAlerter(IAgent agent)
            : base(LogId)
        { }

        /// <summary>
        /// Runs once per item, with the analytics declared in ModernStandbyAlertDependencies passed
        /// in.
        /// </summary>
        [AlertMethod]
        private List<AlertDatatypeItem<ModernStandbyAlert>> CheckMsbAlert(
            ItemId itemId,
            ModernStandbyAlertParameters parameters,
            ModernStandbyAlertDependencies dependencies,
            CancellationToken cancellationToken)
        {
            // A null sequence and an empty one are both treated as missing analytics, so an empty
            // list is never returned for lack of input.
            if (dependencies.ModernStandbyAnalysis?.Any() != true)
            {
                throw new InsufficientAnalyticsDependenciesException("ModernStandbyAlert");
            }


            // Unknown and NotSuspended results are dropped; every other diagnosis becomes one
            // alert. OrderBy is stable, so samples with equal timestamps keep their input order.
            // Each alert is stamped with DateTimeOffset.UtcNow as it is built, so alerts from one
            // call can carry slightly different times.
            return dependencies
                .ModernStandbyAnalysis
                .Where(x => x.Data != null && x.Data.AlertType != MsbAlertType.Unknown && x.Data.AlertType != MsbAlertType.NotSuspended)
                .OrderBy(x => x.Timestamp)
                .Select(x => new AlertDatatypeItem<ModernStandbyAlert>(new()
                {
                    MsbDiagnosticResult = x.Data!.AlertType,
                    StartTime = x.Data.MsbData.StartTime,
                    StopTime = x.Data.MsbData.StopTime,
                },
                x.ItemId,
                DateTimeOffset.UtcNow))
                .ToList();
        }

        // This is the constructor parameter injection record, individual analytics are called out
        // as its parameters.
        [AlertDependencies]
        private record ModernStandbyAlertDependencies
        (
            IEnumerable<AnalysisSample<ModernStandbyAnalysis>>? ModernStandbyAnalysis);
    }

}
