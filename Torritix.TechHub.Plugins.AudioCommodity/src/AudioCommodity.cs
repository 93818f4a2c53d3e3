/*
 * Declares the plugin class, its identity constants and the in-memory state that every partial
 * handler reads and writes. Three fixed ItemIds form the supported set, and each property is a
 * single private field shared by all of them. _eventHandlers holds subscriptions for both change
 * events. The constructor builds the supported set and copies the starting property values into
 * TestAudioInfo once.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.Commodity.Test;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.PluginInterfaces.Commodity;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseCommoditySupport;

    [DtpPlugin(Id, Name, Description)]
    public partial class AudioCommodity : BaseCommoditySupportPlugin
    {
        /// <summary>
        /// Id, Name and Description feed the class attribute, and LogId goes to the base
        /// constructor.
        /// </summary>
        private const string Id = "{2468d2d8-539b-45dc-880a-4e69a317e9fa}";
        private const string Name = "Torritix Audio Commodity";
        private const string LogId = "AudioCommodity";
        private const string Description = "Handle audio commodities core properties and events.";

        // Simulate support ItemIds
        private readonly IEnumerable<ItemId> SupportedItemId;
        private TimeSpan? MyTimeSpanNull { get; set; }
        private int Volume { get; set; } = 666;

        private bool Muted { get; set; } = true;

        private OnOff NoiseSuppressionTransmitEnabled { get; set; } = OnOff.On;
        private TimeSpan MyTimeSpan { get; set; } = TimeSpan.Zero;

        private string AudioName { get; set; } = "TestAudioName";
        private string[] TestStrings { get; set; } = ["Test1", "Test2"];

        private byte[] TestBytes { get; set; } = [1, 2, 3];

        private IEnumerable<OnOff> EnumList { get; set; } = [OnOff.Off, OnOff.On];

        private List<int>IntList { get; set; } = [1, 2, 3, 4];

        private Dictionary<string, string> String2StringDict { get; set; } = new Dictionary<string, string>() { { "key1", "value1" }, { "key2", "value2" } };

        private Newtonsoft.Json.Linq.JArray TestJArray { get; set; } = new Newtonsoft.Json.Linq.JArray() { "a", "b", "c", 1, 2, 3 };

        private AudioInfo TestAudioInfo { get; set; } = new AudioInfo();

        /// <summary>
        /// Only these three ids pass IsItemIdMatched. Field initializers run before the constructor
        /// body, so they are already set when SupportedItemId is built from them.
        /// </summary>
        private readonly ItemId FakeItem = new ItemId("Torritix.Audio.Fake.0");
        private readonly ItemId FakeItem1 = new ItemId("Torritix.Audio.Fake.1");
        private readonly ItemId FakeItem2 = new ItemId("Torritix.Audio.Fake.2");
        /// <summary>
        /// Keyed by subscription id. Each entry carries the item and event name that the setters
        /// filter on before notifying.
        /// </summary>
        private readonly Dictionary<CommodityEventSubscriptionId, EventSubscriptionInfo> _eventHandlers = new Dictionary<CommodityEventSubscriptionId, EventSubscriptionInfo>();


        public AudioCommodity(IAgent agent)
            : base(LogId)
        {
            this.SupportedItemId = [this.FakeItem, this.FakeItem1, this.FakeItem2];
            // These assignments take a snapshot of the starting values. Later Set calls write only
            // the individual fields, so TestAudioInfo keeps these values until
            // SetTestAudioInfoAsync replaces it.
            this.TestAudioInfo.Volume = this.Volume;
            this.TestAudioInfo.Muted = this.Muted;
            this.TestAudioInfo.NoiseSuppressionTransmitEnabled = this.NoiseSuppressionTransmitEnabled;
            this.TestAudioInfo.MyTimeSpan = this.MyTimeSpan;
            this.TestAudioInfo.MyTimeSpanNull = this.MyTimeSpanNull;
            this.TestAudioInfo.AudioName = this.AudioName;
            this.TestAudioInfo.TestStrings = this.TestStrings;
            this.TestAudioInfo.TestBytes = this.TestBytes;
            this.TestAudioInfo.EnumList = this.EnumList;
            this.TestAudioInfo.IntList = this.IntList;
            this.TestAudioInfo.String2StringDict = this.String2StringDict;
        }
    }
}
