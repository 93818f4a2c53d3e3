/*
 * Reads antivirus, firewall and anti-spyware product records from the Windows SecurityCenter2 WMI
 * namespace and turns each one into a SecurityProductInfoEx. The three public per-type methods all
 * delegate to one private query. That query maps the type to a WMI class name, reads the display
 * name, state word, executable paths and timestamp of each object, and derives the enabled and
 * up-to-date flags from the state word. Errors are logged and reported as a null return instead of
 * being thrown. The combined method builds on the per-type methods and returns null if any of them
 * does.
 */
using System.Management;
using Torritix.TechHub.Datatypes;
using System.Linq;
using Google.Protobuf.WellKnownTypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Pairs a product record with the item id and time it was collected, which the plugin copies
    /// into its collection items.
    /// </summary>
    public class SecurityProductInfoEx
    {
        public ItemId ItemId { get; set; } = default!;

        public DateTimeOffset CollectionTime { get; set; }

        public SecurityProductInfo Data { get; set; } = default!;
    }

    public class SecurityProductRetriever : DebugExProperty, ISecurityProductRetriever
    {
        private readonly IDtpLog _log;

        public SecurityProductRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }
        public IEnumerable<SecurityProductInfoEx>? GetAllSecurityProductsInfo()
        {
            try
            {
                // AddRange throws on a null argument, so a per-type query that failed and returned
                // null lands in the catch below, and the combined result becomes null, discarding
                // products already gathered.
                var result = new List<SecurityProductInfoEx>();
                // Firewall
                result.AddRange(GetFirewallInfo());

                // AntiVirus
                result.AddRange(GetAntiVirusInfo());

                // AntiSpyware
                result.AddRange(GetSpywareInfo());

                return result;
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of SecurityProduct information.").Debug("GetAllSecurityProductsInfo: " + ex.Message + " skip to next.");
            }

            return null;
        }

        public IEnumerable<SecurityProductInfoEx>? GetAntiVirusInfo()
        {
            return GetSecurityProductsInfo("ROOT\\SecurityCenter2", SecurityProductType.AntiVirus);
        }

        public IEnumerable<SecurityProductInfoEx>? GetFirewallInfo()
        {
            return GetSecurityProductsInfo("ROOT\\SecurityCenter2", SecurityProductType.Firewall);
        }

        public IEnumerable<SecurityProductInfoEx>? GetSpywareInfo()
        {
            return GetSecurityProductsInfo("ROOT\\SecurityCenter2", SecurityProductType.Spyware);
        }

        private IEnumerable<SecurityProductInfoEx>? GetSecurityProductsInfo(string nameSpace, SecurityProductType securityProductType)
        {
            try
            {
                IEnumerable<SecurityProductInfoEx> result = new List<SecurityProductInfoEx>();

                var className = securityProductType switch
                {
                    SecurityProductType.AntiVirus => "AntiVirusProduct",
                    SecurityProductType.Firewall => "FirewallProduct",
                    SecurityProductType.Spyware => "AntiSpywareProduct",
                    _ => string.Empty
                };

                using var resultObjects = WmiQueryHelper.GetWmiData(nameSpace, className);
                // No query result gives an empty sequence rather than null, so callers treat it as
                // no products instead of a failure.
                if (resultObjects == null)
                    return result;

                foreach (var obj in resultObjects)
                {
                    var displayName = obj.GetValueOrDefault<string>("displayName", null);
                    var stateWord = obj.GetValueOrDefault<uint>("productState", 0);

                    // Padded to at least six hex digits so the fixed substrings below exist; for
                    // example 397568 becomes "061100", whose "11" in positions 2–3 sets IsEnabled
                    // and whose "00" in positions 4–5 sets IsUpToDate.
                    var stateHexString = stateWord.ToString("X6");

                    // Append returns a new sequence instead of changing result, so the
                    // reassignment is needed to keep the item; the item id joins the type and
                    // display name, giving for example "Firewall_" followed by the name.
                    result = result.Append(new SecurityProductInfoEx
                    {
                        ItemId = new ItemId($"{securityProductType}_{displayName}"),
                        CollectionTime = DateTimeOffset.UtcNow,

                        Data = new SecurityProductInfo
                        {
                            Name = displayName,
                            PathToSignedProductExe = obj.GetValueOrDefault<string>("pathToSignedProductExe", null),
                            PathToSignedReportingExe = obj.GetValueOrDefault<string>("pathToSignedReportingExe", null),
                            ProductState = stateWord,
                            Type = securityProductType,
                            IsEnabled = new[] { "10", "11" }.Contains(stateHexString.Substring(2, 2)),
                            IsUpToDate = string.Equals(stateHexString.Substring(4, 2), "00"),
                            Timestamp = Timestamp.FromDateTime(obj.GetValueOrDefault<string>("timestamp", string.Empty).ConvertToUtcDateTime()),
                            Capability = { "SecurityProduct", "Software", securityProductType.ToString() }
                        }
                    });
                }
                return result;
            }
            catch (Exception ex)
            {
                // The full exception is logged at debug level with the product type, and the
                // method then falls through to return null.
                _log.Error("Failure during the collection of SecurityProduct information.").Debug($"{nameof(GetSecurityProductsInfo)}:{securityProductType}: {ex}");
            }

            return null;
        }
    }
}
