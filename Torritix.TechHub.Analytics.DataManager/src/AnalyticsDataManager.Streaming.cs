/*
 * Saves a batch of analysis items as database records, then groups the same items by item id and
 * passes them to another StreamDataAsync overload. The save is awaited before grouping starts, so
 * the second stage runs only after SaveAnalysisListAsync finishes without throwing. The grouping
 * and forwarding run inside Task.Run, which is also awaited, so the method completes only when
 * both stages are done.
 */
namespace Torritix.TechHub.Analytics.DataManager
{
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Common.Annotations;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.Analytics.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Exceptions;
    using Torritix.TechHub.Common.PluginInterfaces;
    using Torritix.TechHub.Common.PluginInterfaces.Analytics;
    using Torritix.TechHub.Common.Utilities;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.PluginInterfaces;
    using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
    using Torritix.TechHub.Sdk.Common.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Exceptions;
    using Torritix.TechHub.Sdk.Exceptions.DataManager;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Plugin that provides access to analytic data and entity methods
    /// </summary>
    public sealed partial class AnalyticsDataManager : BaseDataManager,
                                               IDataManager,
                                               IRegistrationSupport,
                                               IStreamingSupport,
                                               IInitializationNotificationSupport,
                                               IDataManagement,
                                               IDatatypeStatePersistence,
                                               IConfigurationProfilePersistence
    {
        /// <inheritdoc/>
        public async Task StreamDataAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> itemAndAppIdCollection, CancellationToken ct)
        {
            // Built once and shared by every record, because the datatype id is the same for the
            // whole batch.
            var paramDatatypeId = DbParameterDescriptor.Create("DatatypeId", datatypeId);

            // Each item becomes one record. A null SerializedBlob is stored as an empty string
            // instead of Base64, and a null AnalysisScore is stored as -1. The timestamp's offset
            // goes in its own column, so a time at +02:00 also writes an offset of two hours.
            // CollectionDetails is stored as JSON text.
            var records = itemAndAppIdCollection.Select(x => x.Item).Select(item => DbRequestCreateRecord.Create(new[]
            {
                paramDatatypeId,
                DbParameterDescriptor.Create("ItemId", item.ItemId),
                DbParameterDescriptor.Create("Timestamp", item.Timestamp),
                DbParameterDescriptor.Create("TimeZoneOffset", item.Timestamp.Offset),
                DbParameterDescriptor.Create("Value", item.SerializedBlob != null ? Convert.ToBase64String(item.SerializedBlob) : string.Empty),
                DbParameterDescriptor.Create("FromTime", item.FromTime),
                DbParameterDescriptor.Create("ToTime", item.ToTime),
                DbParameterDescriptor.Create("AnalysisId", item.AnalysisId),
                DbParameterDescriptor.Create("AnalysisType", (long)item.AnalysisType, DbType.Int64),
                DbParameterDescriptor.Create("AnalysisScore", item.AnalysisScore ?? -1d, DbType.Double),
                DbParameterDescriptor.Create("InputQuality", item.InputQuality, DbType.Double),
                DbParameterDescriptor.Create("CollectionDetails", JsonConvert.SerializeObject(item.CollectionDetails)),
                DbParameterDescriptor.Create("PluginId", item.PluginId),
                DbParameterDescriptor.Create("PluginVersion", item.PluginVersion),
            })).ToList();

            // If saving throws, the exception propagates and the grouped streaming below never
            // runs.
            await this.SaveAnalysisListAsync(datatypeId, records, ct).ConfigureAwait(false);

            // The work is awaited, so the caller still waits for it to finish; only the thread it
            // runs on changes.
            await Task.Run(
                async () =>
                {
                    // Items that share an ItemId are gathered under one key. ToIdDataPair turns
                    // each key and its items into the named tuple.
                    IEnumerable<(ItemId ItemId, IEnumerable<Torritix.TechHub.Sdk.Common.PluginInterfaces.IDatatypeItem> Items)> groups = itemAndAppIdCollection.GroupBy(x => x.Item.ItemId, x => x, ToIdDataPair);

                    // The Any filter drops groups with an empty item sequence before they reach
                    // the overload that takes grouped items.
                    await this.StreamDataAsync(datatypeId, groups.Where(o => o.Items.Any()), ct);
                }).ConfigureAwait(false);
        }
    }
}
