/*
 * Groups the collection, alert and analysis datatype pairings into one positional record whose
 * three sequences are stored as passed in.
 */
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using System.Collections.Generic;

namespace Torritix.DTM.Workflow
{
    public record TransmissionDatatypeWithItems(IEnumerable<CollectionDatatypeWithItem> collectionDatatypeWithItems, IEnumerable<AlertDatatypeWithItem> alertDatatypeWithItems, IEnumerable<AnalysisDatatypeWithItem> analysisDatatypeWithItems);
}
