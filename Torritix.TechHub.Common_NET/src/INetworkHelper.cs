using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common {
    /// <summary>
    /// This is a helper class used to get network information.
    /// </summary>
    public interface INetworkHelper {
        /// <summary>
        /// Available strategies that can be used to determine whether or not
        /// we're connected to a network.
        /// </summary>
        /// <remarks>
        /// Note to maintainers - do not change the ordinal values of these enum'd
        /// fields. The previous interface was using constants that match the
        /// hard-coded defaults in SettingsModel.cs.
        /// </remarks>
        public enum AvailabilityCheckStrategy {
            /// <summary>
            /// Ping an address. Which address? From the
            /// settings: (domain, protocol), plus endpoint, plus /.well-known/generate_204
            /// (image/png is only a (new?) file extension; the default behavior
            /// was always just generate_204)
            /// </summary>
            /// <remarks>
            /// Depends on our endpoints list because of content types and
            /// well-known addresses.
            /// </remarks>
            Ping = 1,

            /// <summary>
            /// Use <c>System.Net.Dns.GetHostEntry(string)</c> to try to look-up
            /// the root of the preferred endpoint.
            /// </summary>
            DotnetApi = 2,

            /// <summary>
            /// Delegates connectivity check to the OS. If WiFi Internal, Ethernet Internal or
            /// internet connection are available returns true.
            /// If there is an internet connection, returns true
            /// Only applies to Windows. MacOs doesn't support
            /// <see cref="AvailabilityCheckStrategy.NetworkListManager"/> 
            /// </summary>
            /// <remarks>
            /// Depends on the Windows API on the
            /// <see cref="AvailabilityCheckStrategy.NetworkListManager"/>.
            /// <para>
            /// This is the legacy code submitted from the now deprecated
            /// Tech-Hub/WS-Dashboard repository. Explicitly included as a new
            /// strategy because it exists, and it can be enabled using the
            /// settings file. However, it is unsupported as of Fall/Winter 2024, and
            /// should only be used for testing or as a fallback in cases where we know
            /// for certain that an intranet connection will be used.
            /// </para>
            /// </remarks>
            NetworkListManager = 3,

            /// <summary>
            /// This is a kludge used in order to turn off on-premises checks,
            /// because as it turns out, there is no on-premises agent right
            /// now.
            /// </summary>
            None = 4,
        }

        /// <summary>
        /// Uses the singleton instance of the connection information provider
        /// to determine if the system is connected to the internet and/or
        /// intranet, using the connection strategy provided in the app settings
        /// file.
        /// </summary>
        /// <param name="strategy">
        /// The <see cref="AvailabilityCheckStrategy"/> to use when checking for
        /// network availability. This should always be set to use
        /// <see cref="SettingsModel.NetworkAvailabilityStrategy"/>.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> that results in a Boolean value that indicates
        /// whether we have a connection according to the given strategy
        /// </returns>
        Task<bool> IsNetworkAvailableAsync(AvailabilityCheckStrategy strategy);

        /// <summary>
        /// Gets the <see cref="IWebProxy"/> to use when making HTTP requests.
        /// </summary>
        /// <returns>
        /// An overriden <see cref="WebProxy"/> instance if the application
        /// settings specify to use one, or <c>null</c>.
        /// </returns>
        IWebProxy GetWebProxy();

        /// <summary>
        /// Determines whether the computer is a laptop that has an RJ45/Ethernet connection built-in.
        /// </summary>
        /// <returns>True if the computer is a laptop with a built-in RJ45/Ethernet connection; otherwise false.</returns>
        bool HasBuiltInRJ45();

        /// <summary>
        /// Gets a list of RJ45 connections
        /// </summary>
        /// <returns>If RJ45 exists, the package contains:
        /// RJ45 Connection Type: 
        /// - DockingStation - if a docking station connects with a RJ45 connection
        /// - USB - if a dongle is connected with a RJ45 connection
        /// - BuiltIn - if the RJ45 is the built-in connection
        /// MAC : RJ45 MAC
        /// IPv4 : RJ45 IPv4
        /// Otherwise, return an empty list</returns>
        List<(Rj45ConnectedType Type, string Mac, string IPv4)> GetRJ45Connections();

        /// <summary>
        /// Available RJ45 connection types that can be used to determine what kind of RJ45 connection it is.
        /// </summary>
        public enum Rj45ConnectedType {
            /// <summary>
            /// Unknown is 0, so a default-initialized value reads as Unknown rather than as a real
            /// connection type.
            /// </summary>
            Unknown           = 0,
            /// <summary>
            /// Values are set explicitly. Renumbering changes what any stored or compared integer
            /// means.
            /// </summary>
            BuiltIn           = 1,
            Usb               = 2,
            DockingStation    = 3
        }
    }
}
