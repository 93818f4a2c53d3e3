using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Commodity.Test
{
    /// <summary>
    /// Test interface covering the value kinds serialization must handle. Its id differs from the
    /// Audio namespace interface with the same simple name, so the two are told apart by id. The
    /// lowercase hex is accepted, since either case is valid.
    /// </summary>
    [CommodityInterface("{eb11d975-4845-4809-a168-f53d3d11eabe}")]
    public interface IAudioCommodity : ICommodity
    {
        /// <summary>
        /// Test TimeSpan property.
        /// </summary>
        TimeSpan TestTimeSpan { get; set; }

        /// <summary>
        /// Test TimeSpan? property.
        /// </summary>
        TimeSpan? TestTimeSpanNull { get; set; }

        /// <summary>
        /// Test OnOff propety via custom type.
        /// </summary>
        OnOff NoiseSuppressionTransmitEnabled { get; set; }

        /// <summary>
        /// Test string property.
        /// </summary>
        string AudioName { get; set; }

        /// <summary>
        /// Test int property with changed event.
        /// </summary>
        int Volume { get; set; }

        /// <summary>
        /// Raised when the audio Volume changes.
        /// </summary>
        event EventHandler<VolumeChangedArgs> VolumeChanged;

        /// <summary>
        /// Test bool property with changed event.
        /// </summary>
        bool Muted { get; set; }

        /// <summary>
        /// Raised when the audio Muted state changes.
        /// </summary>
        event EventHandler<MutedChangedArgs> MutedChanged;

        /// <summary>
        /// Test full class property with changed event.
        /// </summary>
        EqualizerConfig EqualizerConfig { get; set; }

        /// <summary>
        /// Raised when the audio EqualizerConfig changes.
        /// </summary>
        event EventHandler<EqualizerChangedArgs> EqualizerChanged;

        /// <summary>
        /// Test string[] property.
        /// </summary>
        string[] TestStrings { get; set; }
        
        /// <summary>
        /// Test byte[] property.
        /// </summary>
        byte[] TestBytes { get; set; }
        
        /// <summary>
        /// Test IEnumerable&lt;T&gt; property.
        /// </summary>
        IEnumerable<OnOff> TestListEnum { get; set; }
        
        /// <summary>
        /// Test List&lt;T&gt; property.
        /// </summary>
        List<int> TestListInt { get; set; }
        
        /// <summary>
        /// Test Dictionary&lt;Key,Value&gt; property.
        /// </summary>
        Dictionary<string, string> TestDictionary { get; set; }
        
        /// <summary>
        /// Test full class property.
        /// </summary>
        AudioInfo TestAudioInfo { get; set; }
        
        /// <summary>
        /// Test JArray property.
        /// </summary>
        JArray TestJArray { get; set; }
    }
}
