using Newtonsoft.Json.Linq;
using Torritix.TechHub.Commodity;
using Torritix.TechHub.Commodity.Audio;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// 031 and 132: the base of commodity plugins, which serves a commodity interface (here 132's audio interface) to
/// clients by the methods that claim its members, with values as they arrive from a client's JSON.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CommoditySupportTests
{
    private static readonly CommodityInterfaceId Audio = new("{A3B7B020-B230-4F09-8DF3-9F8841710C0E}");
    private static readonly ItemId Speaker = new("speaker");

    [Fact]
    public async Task AudioPropertiesAreServedByTheirMethodsWithClientValuesConvertedAndOtherMembersRefused()
    {
        using var process = new ProcessAgent();
        var audio = new AudioSupport();
        ICommoditySupport support = audio;

        // The interface is known by the id of its [CommodityInterface]; one without that attribute is not served.
        Assert.Equal([Audio], await support.GetCommodityInterfacesAsync(CancellationToken.None));

        // JSON gives a number as long and an enum as its name.
        await support.SetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.Volume), 30L, CancellationToken.None);
        await support.SetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.Muted), "On", CancellationToken.None);
        Assert.Equal((30, OnOff.On), (audio.Volume, audio.Muted));
        Assert.Equal(30, await support.GetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.Volume), CancellationToken.None));
        Assert.Equal(OnOff.On, await support.GetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.Muted), CancellationToken.None));

        // A member without a method, or whose method has the wrong signature, is not supported.
        await Assert.ThrowsAsync<MemberNotSupportedException>(() => support.GetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.SoundFocus), CancellationToken.None));
        await Assert.ThrowsAsync<MemberNotSupportedException>(() => support.GetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.NoiseSuppressionInputScalingFactor), CancellationToken.None));
        await Assert.ThrowsAsync<MemberNotSupportedException>(() => support.SetPropertyAsync(Audio, Speaker, nameof(IAudioCommodity.NoiseSuppressionTransmitEnabled), "On", CancellationToken.None));
        var log = process.Log;
        Assert.Contains("Incorrect GetScalingAsync signature proposed to support GetProperty on Commodity Interface IAudioCommodity", log);
        Assert.Contains("Cannot support the IUnmarked Commodity Interface as it's lacking CommodityInterfaceAttribute", log);
        Assert.Contains("will return MemberNotSupportedException: ", log);
        Assert.Contains("IAudioCommodity.get_SoundFocus", log);
    }

    [Fact]
    public async Task EventsReachTheClientSerializedUntilItUnsubscribesOnce()
    {
        using var process = new ProcessAgent();
        var audio = new AudioSupport();
        ICommoditySupport support = audio;
        var client = new Observer();

        var subscription = await support.SubscribeAsync(Audio, Speaker, nameof(IAudioCommodity.VolumeChanged), client, CancellationToken.None);
        audio.VolumeObserver.OnNext(new ValueChangedArgs<int>(30, 45));

        var received = Assert.Single(client.Received);
        Assert.Equal(typeof(ValueChangedArgs<int>).FullName, received.FullyQualifiedName);
        var args = JObject.Parse(received.SerializedJson);
        Assert.Equal((30, 45), ((int)args["ValueChangedFrom"], (int)args["ValueChangedTo"]));

        await support.UnsubscribeAsync(Audio, Speaker, subscription, CancellationToken.None);
        Assert.Equal([subscription], audio.Unsubscribed);
        await Assert.ThrowsAsync<ArgumentException>(() => support.UnsubscribeAsync(Audio, Speaker, subscription, CancellationToken.None));
        await Assert.ThrowsAsync<MemberNotSupportedException>(() => support.SubscribeAsync(Audio, Speaker, nameof(IAudioCommodity.MutedChanged), client, CancellationToken.None));
    }

    public interface IUnmarked : ICommodity
    {
        int Level { get; }
    }

    private sealed class AudioSupport() : BaseCommoditySupport("audio-support")
    {
        public int Volume = 40;
        public OnOff Muted = OnOff.Off;
        public IObserver<EventArgs> VolumeObserver;
        public readonly List<CommodityEventSubscriptionId> Unsubscribed = [];

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.GetProperty, nameof(IAudioCommodity.Volume))]
        public Task<int> GetVolumeAsync(ItemId item, CancellationToken ct) => Task.FromResult(Volume);

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.SetProperty, nameof(IAudioCommodity.Volume))]
        public Task SetVolumeAsync(ItemId item, int volume, CancellationToken ct)
        {
            Volume = volume;
            return Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.GetProperty, nameof(IAudioCommodity.Muted))]
        public Task<OnOff> GetMutedAsync(ItemId item, CancellationToken ct) => Task.FromResult(Muted);

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.SetProperty, nameof(IAudioCommodity.Muted))]
        public Task SetMutedAsync(ItemId item, OnOff muted, CancellationToken ct)
        {
            Muted = muted;
            return Task.CompletedTask;
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.GetProperty, nameof(IAudioCommodity.NoiseSuppressionInputScalingFactor))]
        public Task<long> GetScalingAsync(ItemId item, CancellationToken ct) => Task.FromResult(1L);

        [CommoditySupport(typeof(IUnmarked), CommodityOperation.GetProperty, nameof(IUnmarked.Level))]
        public Task<int> GetLevelAsync(ItemId item, CancellationToken ct) => Task.FromResult(1);

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.AddEvent, nameof(IAudioCommodity.VolumeChanged))]
        public Task<CommodityEventSubscriptionId> SubscribeVolumeAsync(ItemId item, IObserver<EventArgs> observer, CancellationToken ct)
        {
            VolumeObserver = observer;
            return Task.FromResult(CommodityEventSubscriptionId.New());
        }

        [CommoditySupport(typeof(IAudioCommodity), CommodityOperation.RemoveEvent, nameof(IAudioCommodity.VolumeChanged))]
        public Task UnsubscribeVolumeAsync(CommodityEventSubscriptionId subscription, CancellationToken ct)
        {
            Unsubscribed.Add(subscription);
            return Task.CompletedTask;
        }
    }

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
}
