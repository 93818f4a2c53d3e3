using System.Reflection;
using Google.Protobuf;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.SoftwareTelemetry;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Instrumentation;

[Collection(ProcessAgentCollection.Name)]
public class ClientRequestHandlerTests
{
    private static readonly ClientAppId Client = new("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}");

    [Fact]
    public async Task CustomEventIsValidatedThenRecordedThroughTheCollectionManager()
    {
        using var process = new ProcessAgent();
        var recorded = new List<AdHocCollectionDatatypeRecord>();
        var collectionManager = Fake<ICollectionManager>.Create((_, args) =>
        {
            recorded.Add((AdHocCollectionDatatypeRecord)args[1]);
            return Task.CompletedTask;
        });
        var files = new FileSystemUtility();
        var handler = new CustomSoftwareTelemetryHandler(DtpLog.Create("CustomSoftwareTelemetryHandler"),
            new EventValidator(files, new FileValidator(files), EventValidationOptions.Defaults), collectionManager);
        var at = DateTimeOffset.UtcNow.AddMinutes(-5);
        var started = new CustomSoftwareTelemetryEvent { EventType = "Started" };

        await handler.EmitCustomSoftwareTelemetryEventAsync(Client, at, started);
        await Assert.ThrowsAsync<ArgumentException>(() => handler.EmitCustomSoftwareTelemetryEventAsync(Client, at, new CustomSoftwareTelemetryEvent { EventType = " " }));

        var record = Assert.Single(recorded);
        Assert.Equal(at, record.Timestamp);
        Assert.Same(started, record.Datatype);
    }

    [Fact]
    public async Task RequestsForTheWrongKindOfDatatypeAreRefusedBeforeAnyCollection()
    {
        using var process = new ProcessAgent();
        var calls = new List<string>();
        var collectionManager = Fake<ICollectionManager>.Create((name, _) => { calls.Add(name); return null; });
        var files = new FileSystemUtility();
        var handler = new ClientRequestHandler(collectionManager, files, new FileValidator(files), new ClientAppId("{682F7AA8-6B26-4CC4-830D-852D199E4FCD}"),
            new CustomSoftwareTelemetryHandler(DtpLog.Create("CustomSoftwareTelemetryHandler"), new EventValidator(files, new FileValidator(files), EventValidationOptions.Defaults), collectionManager));
        var periodic = DatatypeMetadataVault.GetDatatypeId(nameof(SmartStaticInfo));
        var eventBased = DatatypeMetadataVault.GetDatatypeId(nameof(LidStateChangeEvent));

        await Assert.ThrowsAsync<InvalidOperationException>(() => handler.EnableEventBasedDatatypeAsync(Client, periodic, TimeSpan.FromDays(1), default));
        await Assert.ThrowsAsync<DisallowedIntervalException>(() => handler.EnableEventBasedDatatypeAsync(Client, eventBased, TimeSpan.Zero, default));
        await Assert.ThrowsAsync<ArgumentException>(() => handler.StartPeriodicCollectionRequestAsync(Client, eventBased, ItemId.All, TimeSpan.FromDays(1), default));
        await Assert.ThrowsAsync<ArgumentException>(async () => await handler.RetrieveSavedCollectionDataAsync(Client, [5, 7, 5], default).ToListAsync());
        Assert.Empty(calls);
    }

    [Fact]
    public async Task CollectSingleDecodesTheOneItemAndRefusesNoneOrMany()
    {
        var item = new SmartStaticInfo();
        var items = new List<ICollectionDatatypeItem>();
        var handler = Fake<IClientRequestHandler>.Create((_, _) => items.ToAsyncEnumerable());

        await Assert.ThrowsAsync<InvalidOperationException>(() => handler.CollectSingleAsync<SmartStaticInfo>(Client, default));
        items.Add(new CollectionDatatypeItem { SerializedBlob = item.ToByteArray() });
        Assert.Equal(item, await handler.CollectSingleAsync<SmartStaticInfo>(Client, default));
        items.Add(items[0]);
        await Assert.ThrowsAsync<InvalidOperationException>(() => handler.CollectSingleAsync<SmartStaticInfo>(Client, default));
    }
}

/// <summary>
/// An implementation of <typeparamref name="T"/> whose every call is answered by one function of the member's
/// name and arguments.
/// </summary>
public class Fake<T> : DispatchProxy
{
    private Func<string, object[], object> _answer;

    public static T Create(Func<string, object[], object> answer)
    {
        var fake = Create<T, Fake<T>>();
        ((Fake<T>)(object)fake)._answer = answer;
        return fake;
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args) => _answer(targetMethod.Name, args);
}
