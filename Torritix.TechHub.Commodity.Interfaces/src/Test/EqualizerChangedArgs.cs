/*
 * Equalizer-change payload; JsonProperty fixes the JSON name and lets Json.NET assign the private
 * setter.
 */
using Newtonsoft.Json;
using System;

namespace Torritix.TechHub.Commodity.Test
{
    public class EqualizerChangedArgs : EventArgs
    {
        [JsonProperty(nameof(EqualizerConfig))]
        public EqualizerConfig EqualizerConfig { get; private set; }

        public EqualizerChangedArgs(EqualizerConfig equalizerConfig)
        {
            EqualizerConfig = equalizerConfig;
        }
    }
}
