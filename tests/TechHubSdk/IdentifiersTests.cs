using Newtonsoft.Json;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 118: the typed identifiers that name datatypes, alerts, bundles and items across the hub and its JSON.
/// </summary>
public class IdentifiersTests
{
    [Fact]
    public void GuidIdentifierIsMadeFromAnyGuidTextOrNewComparesByValueAndRoundTripsThroughJson()
    {
        var id = new DatatypeId("{F2323AD1-FA1B-439C-AC91-65B07FADAC2A}");
        var same = new DatatypeId("f2323ad1fa1b439cac9165b07fadac2a");

        Assert.True(id == same);
        Assert.Equal(id.GetHashCode(), same.GetHashCode());
        Assert.Equal("f2323ad1-fa1b-439c-ac91-65b07fadac2a", id.ToString());
        Assert.True(id != DatatypeId.New());
        Assert.False(id.Equals(null));
        // An id of another kind never equals it, even over the same GUID.
        Assert.False(id.Equals(new AlertId(id.ToString())));

        Assert.Equal(id, JsonConvert.DeserializeObject<DatatypeId>(JsonConvert.SerializeObject(id)));
        var alert = AlertId.New();
        Assert.Equal(alert, JsonConvert.DeserializeObject<AlertId>(JsonConvert.SerializeObject(alert)));

        // New() makes each kind of id through its public string constructor, found by reflection.
        var kinds = typeof(DatatypeId).Assembly.GetTypes()
            .Where(t => t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(GuidIdentifier<>))
            .ToList();
        Assert.Contains(typeof(WorkflowId), kinds);
        foreach (var kind in kinds)
        {
            var make = kind.BaseType!.GetMethod("New")!;
            var first = make.Invoke(null, null);
            Assert.IsType(kind, first);
            Assert.NotEqual(first, make.Invoke(null, null));
        }
    }

    [Fact]
    public void GuidIdentifierRefusesAnEmptyOrUnreadableGuidAlsoFromJson()
    {
        Assert.Throws<ArgumentException>(() => new DatatypeId(Guid.Empty));
        Assert.Throws<ArgumentException>(() => new AlertId(Guid.Empty.ToString()));
        Assert.Throws<FormatException>(() => new AlertId("not a guid"));
        Assert.Throws<ArgumentNullException>(() => new AlertId(null));
        Assert.Throws<ArgumentException>(() => JsonConvert.DeserializeObject<DatatypeId>($"{{\"Value\":\"{Guid.Empty}\"}}"));
    }

    [Fact]
    public void ItemIdMatchesIgnoringCaseAndReadsEmptyOrNullAsAllItems()
    {
        var item = new ItemId("Disk0");

        Assert.True(item == new ItemId("DISK0"));
        Assert.Single(new HashSet<ItemId> { item, new ItemId("disk0") });
        Assert.False(item.EqualsCaseSensitive(new ItemId("disk0")));
        Assert.True(item.EqualsCaseSensitive(new ItemId("Disk0")));
        Assert.True(item.IsSpecific);

        Assert.True(new ItemId(null).IsAll);
        Assert.Equal(ItemId.All, new ItemId(null));
        Assert.Throws<ArgumentException>(() => new ItemId(" \t"));

        Assert.True(item.EqualsCaseSensitive(JsonConvert.DeserializeObject<ItemId>(JsonConvert.SerializeObject(item))));
        Assert.True(JsonConvert.DeserializeObject<ItemId>("{\"Value\":null}").IsAll);
    }
}
