using Newtonsoft.Json.Linq;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using IAudioCommodity = Torritix.TechHub.Commodity.Test.IAudioCommodity;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 036: the audio commodity plugin, beside the TechHub service, whose commodity manager finds it among the agent's
/// commodity plugins. It serves 132's test audio interface for three fake items with one shared state, and tells the
/// subscribers of a volume or mute change.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AudioCommodityTests
{
    private static readonly CommodityInterfaceId Audio = new("{eb11d975-4845-4809-a168-f53d3d11eabe}");
    private static readonly ItemId Fake = new("Torritix.Audio.Fake.1");

    private sealed class Observer : IObserver<SerializedEventArgs>
    {
        public List<SerializedEventArgs> Received { get; } = [];

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(SerializedEventArgs value) => Received.Add(value);
    }

    [Fact]
    public async Task LoadedByTheAgentItServesTheAudioItemsAndTellsSubscribersOfAVolumeChangeOnce()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.AudioCommodity.dll"], current: true);
        try
        {
            Assert.Contains("Plugin Torritix.TechHub.Plugins.AudioCommodity started", log);
            var support = (ICommoditySupport)agent.PluginManager.FindPluginByType<AudioCommodity>();
            Assert.Equal([Audio], await support.GetCommodityInterfacesAsync(CancellationToken.None));
            Assert.Equal(3, (await support.GetItemsAsync(Audio, CancellationToken.None)).Count());

            var client = new Observer();
            var subscription = await support.SubscribeAsync(Audio, Fake, nameof(IAudioCommodity.VolumeChanged), client, CancellationToken.None);
            await support.SetPropertyAsync(Audio, Fake, nameof(IAudioCommodity.Volume), 30L, CancellationToken.None);
            await support.SetPropertyAsync(Audio, new ItemId("Torritix.Audio.Fake.2"), nameof(IAudioCommodity.Volume), 30L, CancellationToken.None);
            Assert.Equal(30, await support.GetPropertyAsync(Audio, new ItemId("Torritix.Audio.Fake.0"), nameof(IAudioCommodity.Volume), CancellationToken.None));

            var received = Assert.Single(client.Received);
            Assert.Equal(30, (int)JObject.Parse(received.SerializedJson)["Volume"]);

            await support.UnsubscribeAsync(Audio, Fake, subscription, CancellationToken.None);
            await support.SetPropertyAsync(Audio, Fake, nameof(IAudioCommodity.Volume), 31L, CancellationToken.None);
            Assert.Single(client.Received);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task AnUnknownItemIsRefusedAndAMuteSubscriberHearsNoVolumeChange()
    {
        using var process = new ProcessAgent();
        ICommoditySupport support = new AudioCommodity(null!);
        var unknown = new ItemId("Torritix.Audio.Fake.9");

        Assert.False(await support.IsOperationSupportedAsync(Audio, unknown, nameof(IAudioCommodity.Volume), CommodityOperation.Get, CancellationToken.None));
        await Assert.ThrowsAsync<NotSupportedException>(() => support.SetPropertyAsync(Audio, unknown, nameof(IAudioCommodity.Muted), false, CancellationToken.None));

        var client = new Observer();
        await support.SubscribeAsync(Audio, Fake, nameof(IAudioCommodity.MutedChanged), client, CancellationToken.None);
        await support.SetPropertyAsync(Audio, Fake, nameof(IAudioCommodity.Volume), 5L, CancellationToken.None);
        await support.SetPropertyAsync(Audio, Fake, nameof(IAudioCommodity.Muted), false, CancellationToken.None);
        Assert.False((bool)JObject.Parse(Assert.Single(client.Received).SerializedJson)["Muted"]);
    }
}
