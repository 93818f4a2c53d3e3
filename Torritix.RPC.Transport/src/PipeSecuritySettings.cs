using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Torritix.Client.Framework.Security;
using Torritix.RPC.Transport.Security;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// How a pipe server is secured: the verifier of its client processes, the access rules of the pipe
    /// and how clients are authenticated.
    /// </summary>
    public class PipeSecuritySettings
    {
        public PipeSecuritySettings(PeAuthenticodeVerifier processVerifier, PipeSecurity pipeSecurity, NamedPipeTransportSecurity transportSecurity)
        {
            ProcessVerifier = processVerifier;
            PipeSecurity = pipeSecurity;
            TransportSecurity = transportSecurity;
        }

        public PeAuthenticodeVerifier ProcessVerifier { get; }

        /// <summary>
        /// The pipe's access rules; null where pipes carry none (a Unix domain socket off Windows).
        /// </summary>
        public PipeSecurity PipeSecurity { get; }

        public NamedPipeTransportSecurity TransportSecurity { get; }

        /// <summary>
        /// Only SYSTEM and the administrators may open the elevated pipe.
        /// </summary>
        public static PipeSecurity CreateElevatedPipeSecurity()
        {
            if (!OperatingSystem.IsWindows())
            {
                return null;
            }

            var security = new PipeSecurity();
            security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
            security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
            return security;
        }

        /// <summary>
        /// As the elevated pipe, and any authenticated user may also read and write the unelevated pipe.
        /// </summary>
        public static PipeSecurity CreateUnelevatedPipeSecurity()
        {
            var security = CreateElevatedPipeSecurity();
            security?.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
            return security;
        }
    }
}
