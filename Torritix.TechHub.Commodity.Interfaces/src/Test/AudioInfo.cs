/*
 * Plain data class used as a full-class property of the Test audio interface, covering int, bool,
 * enum, TimeSpan and nullable TimeSpan, string, array, enum sequence, list and dictionary shapes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Commodity.Test
{
    public class AudioInfo
    {
        public int Volume { get; set; }

        public bool Muted { get; set; }

        /// <summary>
        /// OnOff here resolves to the Test namespace enum, not the Audio one.
        /// </summary>
        public OnOff NoiseSuppressionTransmitEnabled { get; set; }

        public TimeSpan MyTimeSpan { get; set; }

        public TimeSpan? MyTimeSpanNull { get; set; }

        public string AudioName { get; set; }

        public string[] TestStrings { get; set; }
        
        public byte[] TestBytes { get; set; }
        
        public IEnumerable<OnOff> EnumList { get; set; }
        
        public List<int> IntList { get; set; }
        
        public Dictionary<string, string> String2StringDict { get; set; }
    }
}
