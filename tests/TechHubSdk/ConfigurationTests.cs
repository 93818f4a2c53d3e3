using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 083 (Torritix.TechHub.Configuration): the errors that the hub raises and its DtpException handlers catch.
/// </summary>
public class ConfigurationTests
{
    [Fact]
    public void NotFoundErrorCarriesAndNamesTheMissingIdForDtpHandlers()
    {
        var bundle = BundleId.New();

        void Look() => throw new BundleHistoryNotFoundException(bundle);

        var caught = Assert.ThrowsAny<DtpException>(Look);

        var notFound = Assert.IsType<BundleHistoryNotFoundException>(caught);
        Assert.Equal(bundle, notFound.Id);
        Assert.Equal($"BundleId: \"{bundle}\" not found.", notFound.ToString());
        Assert.Contains(bundle.ToString(), notFound.Message);
    }
}
