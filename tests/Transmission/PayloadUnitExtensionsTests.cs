using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Transmission;

namespace Torritix.Tests.Transmission;

/// <summary>
/// 164: the form in which the transmission data manager keeps a payload unit of a queued transmission.
/// </summary>
public class PayloadUnitExtensionsTests
{
    private static readonly DatatypeId Datatype = new(Guid.NewGuid().ToString());

    [Fact]
    public void PayloadUnitComesBackFromItsStoredForm()
    {
        var item = new CollectionDatatypeItem { Interval = TimeSpan.FromMinutes(5) };
        var unit = new PayloadUnit(Datatype, [item]) { Status = new PayloadUnit.NotApplicable() };

        var back = PayloadUnitExtensions.DeserializeFromDb(unit.SerializeForDb());

        Assert.Equal(Datatype, back.DatatypeId);
        Assert.IsType<PayloadUnit.NotApplicable>(back.Status);
        Assert.Equal(TimeSpan.FromMinutes(5), Assert.IsType<CollectionDatatypeItem>(Assert.Single(back.Content)).Interval);
    }

    [Fact]
    public void UnitWithoutStatusOrStoredFormWithoutDatatypeOrKnownStatusIsRefused()
    {
        Assert.Throws<InvalidOperationException>(() => new PayloadUnit(Datatype, []).SerializeForDb());
        Assert.Throws<InvalidOperationException>(() => PayloadUnitExtensions.DeserializeFromDb("{\"Status\":\"Success\",\"Content\":\"[]\"}"));
        Assert.Throws<InvalidOperationException>(() => PayloadUnitExtensions.DeserializeFromDb($"{{\"DatatypeId\":\"{Datatype}\",\"Status\":\"Pending\",\"Content\":\"[]\"}}"));
    }
}
