/*
 * Gathers integrated GPU utilization samples for a single item and turns them into per-engine
 * statistics. Process only appends a record of the three nullable engine values plus its
 * timestamp, and the Result getter does all the work. For each engine it filters the records to
 * those with a value, computes statistics over them and takes Latest from the newest record. Each
 * read recomputes from every sample added so far and writes into the same analysis instance.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.AnalyticsDatatypes;

    internal class IntegratedGpuDataProcessor
    {
        private IntegratedGpuAnalysis _result;

        public IntegratedGpuDataProcessor()
        {
            _result = new();
        }

        public void Process(IntegratedGpuData iGpuData, DateTimeOffset timestamp)
        {
            // Casting to float? keeps a missing engine reading as null, so Result skips it instead
            // of counting it as zero.
            _thisIntegratedGpu.Add(new IntegratedGpuRecord(gfxEngineUtilization: (float?)iGpuData.Info.GfxEngineUtilization, mediaEngineUtilization: (float?)iGpuData.Info.MediaEngineUtilization, renderEngineUtilization: (float?)iGpuData.Info.RenderEngineUtilization,timestamp: timestamp));
        }

        public IntegratedGpuAnalysis Result
        {
            get
            {
                // Calculate GfxEngineUtilizationStatistics
                var gfx = _thisIntegratedGpu.Where(x => x.gfxEngineUtilization.HasValue).OrderByDescending(x => x.timestamp);
                // Guards the empty case: an engine with no readings is left untouched by this
                // getter, and First below would otherwise throw.
                if (gfx.Any())
                {
                    _result.GfxEngineUtilizationStatistics = gfx.Select(x => (float)x.gfxEngineUtilization!.Value).ToNumericalStatistics();
                    // Ordering by descending timestamp makes First the newest reading. For
                    // example, 40 at t1 and 55 at a later t2 give Latest 55 while the average is
                    // 47.5. Equal timestamps keep insertion order, so the earlier-added reading
                    // wins.
                    _result.GfxEngineUtilizationStatistics.Latest = gfx.First().gfxEngineUtilization;
                }

                // Calculate MediaEngineUtilizationStatistics
                var media = _thisIntegratedGpu.Where(x => x.mediaEngineUtilization.HasValue).OrderByDescending(x => x.timestamp);
                if (media.Any())
                {
                    _result.MediaEngineUtilizationStatistics = media.Select(x => (float)x.mediaEngineUtilization!.Value).ToNumericalStatistics();
                    _result.MediaEngineUtilizationStatistics.Latest = media.First().mediaEngineUtilization;
                }

                // Calculate RenderEngineUtilizationStatistics
                var rend = _thisIntegratedGpu.Where(x =>x.renderEngineUtilization.HasValue).OrderByDescending(x => x.timestamp);
                if (rend.Any())
                {
                    _result.RenderEngineUtilizationStatistics = rend.Select(x => (float)x.renderEngineUtilization!.Value).ToNumericalStatistics();
                    _result.RenderEngineUtilizationStatistics.Latest = rend.First().renderEngineUtilization;
                }

                return _result;
            }
        }

        // This is the private class to store all the IGPU related data in a list
        private record IntegratedGpuRecord(float? gfxEngineUtilization, float? mediaEngineUtilization, float? renderEngineUtilization, DateTimeOffset timestamp);

        // To store the IGPU related entrys
        private readonly List<IntegratedGpuRecord> _thisIntegratedGpu = new List<IntegratedGpuRecord>();
    }
}
