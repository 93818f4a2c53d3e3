/*
 * Turns a flat list of collection samples into one analysis result per item. Samples are grouped
 * by ItemId, and each group is fed into its own AnalysisProcess made by the caller's factory.
 * Every process runs over its samples, then generates a TResult that is wrapped with its item id
 * and the current UTC time.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Torritix.TechHub.Plugins
{
    public static
    class AnalysisProcessHelper
    {
        /// <summary>
        /// Copied into each process when that process is created, so changing it later does not
        /// affect processes that already exist.
        /// </summary>
        internal static
        Boolean DumpTraceTConsole
        {
            get; 
            set;
        }

        public static
        List<AnalysisDatatypeItem<TResult>> PerformAnalysis
            <TCollection, TResult>
            (
                this IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<TCollection>> sampleList,
                Func<ItemId, AnalysisProcess<TCollection>> createAnalysisProcess)
            where TCollection : class, IMessage<TCollection>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
            where TResult : class, IMessage<TResult>, IMetadataProvider<IAnalysisDatatypeMetadata>, new()
        {
            /*
             * Create a dictionary that tracks AnalysisProcess object per item Ids
             * and register the all the data sample to corresponding analysis process.
             */
            Dictionary <ItemId, AnalysisProcess<TCollection>>  analysisMap = new Dictionary<ItemId, AnalysisProcess<TCollection>>();
            // The factory runs once per distinct ItemId, on that item's first sample. For example,
            // samples for A, B and A create two processes, and A's process receives two samples.
            foreach (var sample in sampleList)
            {
                AnalysisProcess<TCollection>? proc;
                if (!analysisMap.TryGetValue(sample.ItemId, out proc))
                {
                    proc = createAnalysisProcess(sample.ItemId);
                    proc.DumpTraceTConsole = DumpTraceTConsole;
                    analysisMap.Add(sample.ItemId, proc);
                }
                proc.Add(sample.Timestamp, sample.Data);
            }

            /* Perform analysis to each item per data collections */
            foreach (var (item, analysis) in analysisMap)
            {
                // Each process sorts and analyses only its own samples, and every process finishes
                // before any result is generated.
                analysis.Process();
            }

            /* Generate AnalysisDatatypeItem array */
            return analysisMap.Select(pair => new AnalysisDatatypeItem<TResult>(pair.Value.GenerateTarget<TResult>(), pair.Key, DateTimeOffset.UtcNow)).ToList();
        }
    }
}
