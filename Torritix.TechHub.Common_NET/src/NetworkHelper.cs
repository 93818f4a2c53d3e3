using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Common {
    /// <summary>
    /// Network information for the TechHub plugins. The preferred endpoint that the Ping and
    /// DotnetApi strategies reach is the "PreferredEndpoint" of NetworkSettings.json beside this
    /// assembly.
    /// </summary>
    public class NetworkHelper : INetworkHelper {
        private const string SettingsFileName = "NetworkSettings.json";
        private const string WellKnownPath = ".well-known/generate_204";
        private static readonly HttpClient PingClient = new() { Timeout = TimeSpan.FromSeconds(30) };

        /// <inheritdoc />
        public async Task<bool> IsNetworkAvailableAsync(INetworkHelper.AvailabilityCheckStrategy strategy) {
            switch (strategy) {
                case INetworkHelper.AvailabilityCheckStrategy.Ping:
                    using (var response = await PingClient.GetAsync(new Uri(GetPreferredEndpoint(), WellKnownPath)).ConfigureAwait(false)) {
                        return response.IsSuccessStatusCode;
                    }
                case INetworkHelper.AvailabilityCheckStrategy.DotnetApi:
                    var entry = await Dns.GetHostEntryAsync(GetPreferredEndpoint().Host).ConfigureAwait(false);
                    return entry.AddressList.Length > 0;
                case INetworkHelper.AvailabilityCheckStrategy.NetworkListManager:
                    return NetworkInterface.GetIsNetworkAvailable();
                case INetworkHelper.AvailabilityCheckStrategy.None:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(strategy), strategy, null);
            }
        }

        /// <summary>
        /// The system's proxy: on Windows its proxy settings, elsewhere the proxy environment variables.
        /// </summary>
        public IWebProxy GetWebProxy() {
            return HttpClient.DefaultProxy;
        }

        /// <summary>
        /// Whether a built-in Ethernet adapter is connected; the chassis type is not read.
        /// </summary>
        public bool HasBuiltInRJ45() {
            return GetRJ45Connections().Any(connection => connection.Type == INetworkHelper.Rj45ConnectedType.BuiltIn);
        }

        /// <summary>
        /// The Ethernet adapters that are up. An adapter named or described as USB is a dongle, one
        /// named or described as a dock is a docking station's, any other is built in.
        /// </summary>
        public List<(INetworkHelper.Rj45ConnectedType Type, string Mac, string IPv4)> GetRJ45Connections() {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(adapter => adapter.OperationalStatus == OperationalStatus.Up && IsEthernet(adapter.NetworkInterfaceType))
                .Select(adapter => (GetConnectedType(adapter),
                    adapter.GetPhysicalAddress().ToString(),
                    adapter.GetIPProperties().UnicastAddresses
                        .FirstOrDefault(address => address.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString()))
                .ToList();
        }

        private static bool IsEthernet(NetworkInterfaceType type) {
            return type is NetworkInterfaceType.Ethernet or NetworkInterfaceType.GigabitEthernet
                or NetworkInterfaceType.FastEthernetT or NetworkInterfaceType.FastEthernetFx or NetworkInterfaceType.Ethernet3Megabit;
        }

        private static INetworkHelper.Rj45ConnectedType GetConnectedType(NetworkInterface adapter) {
            var text = adapter.Name + " " + adapter.Description;
            if (text.Contains("USB", StringComparison.OrdinalIgnoreCase)) {
                return INetworkHelper.Rj45ConnectedType.Usb;
            }

            return text.Contains("Dock", StringComparison.OrdinalIgnoreCase)
                ? INetworkHelper.Rj45ConnectedType.DockingStation
                : INetworkHelper.Rj45ConnectedType.BuiltIn;
        }

        private static Uri GetPreferredEndpoint() {
            var path = Path.Combine(Path.GetDirectoryName(typeof(NetworkHelper).Assembly.Location) ?? AppContext.BaseDirectory, SettingsFileName);
            var endpoint = (string)JObject.Parse(File.ReadAllText(path))["PreferredEndpoint"];
            return new Uri(endpoint ?? throw new InvalidOperationException($"No PreferredEndpoint in {path}"));
        }
    }
}
