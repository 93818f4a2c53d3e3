/*
 * Caches the integrated-graphics telemetry of the IPF "Platform.Graphics.IGfx" domain and serves
 * it through one getter per value. Refresh pulls the whole domain from the IPF client as one JSON
 * token and deserializes it into the nested IGfxResponse classes, whose shapes follow that JSON.
 * The getters then read from this snapshot without calling IPF. Refresh and the getters share
 * _igfxResponse under _lock, so a getter sees either the old or the new snapshot. Until the first
 * successful Refresh, and after a failed deserialization, every getter returns null.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class IpfIGpu : IIGpu, IRefreshable
    {
        private IIntelIpfClient _ipfClient;
        private IDtpLog _log;
        private const string IpfGraphicsIGfxDomain = "Platform.Graphics.IGfx";
        /// <summary>
        /// Guards _igfxResponse; it is per instance, so separate IpfIGpu objects don't block each
        /// other.
        /// </summary>
        private Object _lock = new object();
        /// <summary>
        /// Starts as the shared empty response so that getters return null rather than throwing
        /// before Refresh has run.
        /// </summary>
        private IGfxResponse _igfxResponse = NullObject;
        /// <summary>
        /// Its three sections exist but hold no inner objects, so each getter's ?. chain stops at
        /// the second level and yields null. A single static instance is shared by all IpfIGpu
        /// objects; Refresh only assigns it and does not modify it.
        /// </summary>
        private static IGfxResponse NullObject = new IGfxResponse
        {
            Config = new Config(),
            Info = new Info(),
            Performance = new Performance()
        };

        // Data objects matching the IPF JSON structure
        public class Freq
        {
            public double? GTSlice { get; set; }
            public double? GTUnslice { get; set; }
        }

        public class Config
        {
            /// <summary>
            /// The JSON key Config.Frequency holds the GTSlice/GTUnslice pair mapped to Freq;
            /// Performance.Frequency has a different shape and maps to the Frequency class.
            /// </summary>
            [JsonProperty("Frequency")]
            public Freq? FrequencyConfig { get; set; }
        }

        public class Utilization
        {
            public double? GfxEngineUtilization { get; set; }
            public double? MediaEngineUtilization { get; set; }
            public double? RenderEngineUtilization { get; set; }
            public double? CurrentVoltage { get; set; }
        }

        public class Info
        {
            public Utilization? Utilization { get; set; }
        }

        public class Frequency
        {
            public double? ActualFrequency { get; set; }
            public double? CurrentMaxFrequency { get; set; }
            public double? CurrentMinFrequency { get; set; }
            public double? EfficientFrequency { get; set; }
            public double? MaxHwFrequency { get; set; }
            public double? MinHwFrequency { get; set; }
            public uint? ThrottleReasons { get; set; }
        }

        public class Residency
        {
            /// <summary>
            /// These are fields, not properties; when a Residency object is created and the
            /// JSON omits a value, that value stays null.
            /// </summary>
            public double? GtEngineBusyResidency;
            public double? LimitEdpGtResidency;
            public double? LimitPowerGtResidency;
        }

        public class Performance
        {
            public Frequency? Frequency { get; set; }
            public Residency? Residency { get; set; }
        }

        public class IGfxResponse
        {
            public Config? Config { get; set; }
            public Info? Info { get; set; }
            public Performance? Performance { get; set; }
        }

        /// <summary>
        /// Only stores the client and log; no IPF call is made until Refresh.
        /// </summary>
        public IpfIGpu(IIntelIpfClient ipfClient, IDtpLog log)
        {
            _ipfClient = ipfClient;
            _log = log;
        }

        /// <summary>
        /// Builds a dotted IPF path under the domain, e.g. Path("Info") gives
        /// "Platform.Graphics.IGfx.Info".
        /// </summary>
        private static string Path(string name) => $"{IpfGraphicsIGfxDomain}.{name}";

        // IIGpu interface implementation
        public double? GetIGfxConfigFrequencyGTSlice()
        {
            // Reads under the lock so the value comes from one complete snapshot; ?. turns a
            // missing Config or Frequency section into null instead of an exception. The other
            // getters follow the same pattern.
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Config?.FrequencyConfig?.GTSlice;
                return result;
            }
        }

        public double? GetIGfxConfigFrequencyGTUnSlice()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Config?.FrequencyConfig?.GTUnslice;
                return result;
            }
        }

        public double? GetIGfxInfoGfxEngineUtilization()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Info?.Utilization?.GfxEngineUtilization;
                return result;
            }
        }

        public double? GetIGfxInfoMediaEngineUtilization()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Info?.Utilization?.MediaEngineUtilization;
                return result;
            }
        }

        public double? GetIGfxInfoRenderEngineUtilization()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Info?.Utilization?.RenderEngineUtilization;
                return result;
            }
        }

        public double? GetIGfxInfoCurrentVoltage()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Info?.Utilization?.CurrentVoltage;
                return result;
            }
        }

        public double? GetIGfxPerformanceActualFrequency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Frequency?.ActualFrequency;
                return result;
            }
        }

        public double? GetIGfxPerformanceCurrentMaxFrequency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Frequency?.CurrentMaxFrequency;
                return result;
            }
        }

        public double? GetIGfxPerformanceCurrentMinFrequency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Frequency?.CurrentMinFrequency;
                return result;
            }
        }

        public double? GetIGfxPerformanceEfficientFrequency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Frequency?.EfficientFrequency;
                return result;
            }
        }

        public double? GetIGfxPerformanceMaxHwFrequency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Frequency?.MaxHwFrequency;
                return result;
            }
        }

        public double? GetIGfxPerformanceMinHwFrequency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Frequency?.MinHwFrequency;
                return result;
            }
        }

        /// <summary>
        /// Returns uint? instead of double?, following the type of ThrottleReasons in the Frequency
        /// class.
        /// </summary>
        public uint? GetIGfxPerformanceFrequencyThrottleReasons()
        {
            lock (_lock)
            {
                var result = new uint?();
                result = _igfxResponse.Performance?.Frequency?.ThrottleReasons;
                return result;
            }
        }

        /// <summary>
        /// Residency values are public fields, which Json.NET fills by name just as it does
        /// properties.
        /// </summary>
        public double? GetIGfxPerformanceGTEngineBusyResidency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Residency?.GtEngineBusyResidency;
                return result;
            }
        }

        public double? GetIGfxPerformanceLimitEdpGTResidency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Residency?.LimitEdpGtResidency;
                return result;
            }
        }

        public double? GetIGfxPerformanceLimitPowerGtResidency()
        {
            lock (_lock)
            {
                var result = new double?();
                result = _igfxResponse.Performance?.Residency?.LimitPowerGtResidency;
                return result;
            }
        }

        /// <summary>
        /// Fetches the full domain and then replaces the cached snapshot; getters return data only
        /// after a call here has succeeded.
        /// </summary>
        public void Refresh()
        {
            // The IPF call runs outside the lock, so getters keep answering from the previous
            // snapshot while it is in progress.
            var igfxToken = _ipfClient.GetValueInJson(IpfGraphicsIGfxDomain, true, _log);
            // On a null token the old snapshot is kept, so getters may go on returning stale
            // values rather than nulls.
            if (igfxToken is null)
            {
                _log.Error($"Error while fetching IPF response for {IpfGraphicsIGfxDomain} domain");
                return;
            }
            lock (_lock)
            {
                try
                {
                    // Deserializes the whole token in one step; JSON keys absent from the response
                    // leave the matching members null.
                    _igfxResponse = igfxToken.ToObject<IGfxResponse>();
                }
                catch (Exception ex)
                {
                    // A failed deserialization drops the old snapshot, so after this every getter
                    // returns null until a later Refresh succeeds.
                    _igfxResponse = NullObject;
                    _log.Error($"Error while deserializing IPF response for {IpfGraphicsIGfxDomain} domain: {ex.Message}");
                    return;
                }
            }
        }
    }
}
