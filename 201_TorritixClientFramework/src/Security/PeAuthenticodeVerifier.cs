using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Verifies the Authenticode signature of a process's executable under the constraints it is given.
    /// </summary>
    public class PeAuthenticodeVerifier
    {
        public IConstraints Constraints { get; set; }
    }
}
