/*
 * Reads paging file usage through a WMI query on Win32_PageFileUsage and turns each returned row
 * into a PagingFileInfoEx, then appends one synthetic total entry built from the summed sizes. Any
 * exception, including the one raised for a missing result collection, is caught and logged, and
 * the caller then receives null instead of a list.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    public class PagingFileRetriever : IPagingFileRetriever
    {
        /// <summary>
        /// The logger used to report errors and debug details.
        /// </summary>
        private readonly IDtpLog _log;

        /// <summary>
        /// Creates an instance of the paging file retriever
        /// </summary>
        public PagingFileRetriever(IDtpLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Retrieves the necessary paging file information using WMI query - Win32_PageFileUsage
        /// </summary>
        /// <returns>
        /// List of PagingFileInfo
        /// </returns>
        public List<PagingFileInfoEx> GetPagingFileInformation()
        {
            try
            {
                // The using declaration disposes the helper when the method exits, on both the
                // return and the exception path; "." addresses the local machine.
                using var wmi = new Client.Framework.Common.WmiHelper("ROOT\\CIMV2", "Win32_PageFileUsage", ".");
                var results = wmi.Collection;

                // Throwing here routes into the catch below, so a null collection also ends in a
                // null return.
                if (results is null)
                {
                    _log.Error("Failure during the collection of Operating System information.").Debug("Unknown error during WMI query");
                    throw new NotSupportedException("Unknown error during WMI query");
                }

                uint currentUsageOverall = 0;
                uint allocatedBaseSizeOverall = 0;
                // One extra slot is reserved for the total entry appended after the loop.
                var dataList = new List<PagingFileInfoEx>(results.Count + 1);

                // Create the individual paging file
                // 1. Create and store the individual paging file data
                // 2. Create and store the total paging file data
                foreach (var query in results)
                {
                    // A missing Name yields null, and the item id then becomes just "PageFile_".
                    var pageFile = query.GetValueOrDefault<string>("Name", null);
                    var currentUsage = query.GetValueOrDefault("CurrentUsage", 0u);
                    var allocatedBaseSize = query.GetValueOrDefault("AllocatedBaseSize", 0u);

                    PagingFileInfoEx pagingFileInfoEntry = new PagingFileInfoEx()
                    {
                        ItemId = new ItemId($"PageFile_{pageFile}"),
                        CollectionTime = DateTimeOffset.UtcNow,

                        Data = new PagingFileInfo
                        {
                            UsagePercentage = 100.0f * currentUsage / allocatedBaseSize,
                            AllocatedBaseSizeInMegabytes = allocatedBaseSize,
                            Location = pageFile,
                            Description = pageFile,
                            Capability = { "Software" },
                        }
                    };

                    dataList.Add(pagingFileInfoEntry);

                    // These sums are uint and wrap silently past uint.MaxValue in the default
                    // unchecked context.
                    currentUsageOverall += currentUsage;
                    allocatedBaseSizeOverall += allocatedBaseSize;
                }

                // The total percentage comes from summed sizes, not an average of percentages:
                // 512/2048 and 1024/2048 give 1536/4096 = 37.5; with no rows it is 0/0, which is
                // NaN.
                PagingFileInfoEx pagingFileInfoTotal = new PagingFileInfoEx()
                {
                    ItemId = new ItemId("PageFile_Total"),
                    CollectionTime = DateTimeOffset.UtcNow,

                    Data = new PagingFileInfo
                    {
                        UsagePercentage = 100.0f * currentUsageOverall / allocatedBaseSizeOverall,
                        AllocatedBaseSizeInMegabytes = allocatedBaseSizeOverall,
                        Description = "PageFile_Total",
                        Capability = { "Software" },
                    }
                };

                dataList.Add(pagingFileInfoTotal);

                return dataList;
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Operating System information.")
                        .Debug($"Failed to retrieve the Paging File information, exception: {ex}");
            }

            // Reached only after the catch block has logged a failure.
            return null;
        }
    }
}
