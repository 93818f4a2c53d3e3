using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Security.Interfaces;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common;

/// <summary>
/// Represents a set of public state information for Series 1 device
/// registration.
/// </summary>
public interface IRegistrationToken
{
    /// <summary>
    /// Gets or sets the tenant id.
    /// </summary>
    /// <value>The tenant id.</value>
    string TenantId { get; set; }

    /// <summary>
    /// Gets or sets the agent id.
    /// </summary>
    /// <value>The agent id.</value>
    string AgentId { get; set; }

    /// <summary>
    /// Gets or sets the service tag.
    /// </summary>
    /// <value>The service tag.</value>
    string ServiceTag { get; set; }

    /// <summary>
    /// Gets or sets the number of validations.
    /// </summary>
    /// <value>The validations.</value>
    int DeviceValidations { get; set; }

    /// <summary>
    /// Gets or sets the life time.
    /// </summary>
    /// <value>The life time.</value>
    TimeSpan LifeTime { get; set; }

    /// <summary>
    /// Gets or sets the signer.
    /// </summary>
    /// <value>The signer.</value>
    X509Certificate2? Signer { get; set; }

    /// <summary>
    /// Gets or sets the signer chain.
    /// </summary>
    /// <value>The signer chain.</value>
    IEnumerable<string>? SignerChain { get; set; }

    /// <summary>
    /// Gets or sets the signature algorithm.
    /// </summary>
    /// <value>The signature algorithm.</value>
    string? SignatureAlgorithm { get; set; }

    /// <summary>
    /// Gets or sets the authentication source.
    /// </summary>
    /// <value>The authentication source.</value>
    string? AuthenticationSource { get; set; }

    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <param name="range">
    /// The acceptable range for the LifeTime.  Optional, default is 0.5 seconds.
    /// </param>
    /// <returns>
    /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </returns>
    bool IsValid(TimeSpan? range = null);

    /// <summary>
    /// Create this token.  This changes the object state.
    /// </summary>
    /// <param name="useEnhanced">Whether to use the new enhanced signed data.</param>
    /// <param name="timeOffset">The estimated offset between this device and the server.</param>
    void Create(bool useEnhanced, TimeSpan timeOffset);

    /// <summary>
    /// Gets the authentication header information.
    /// </summary>
    /// <returns>The authorization header string.</returns>
    string GetAuthHeader();

    /// <summary>
    /// Verify this instance, independent of time.
    /// </summary>
    /// <param name="signerPublic">The public certificate of the original signer, allows offline validation.</param>
    /// <param name="useEnhanced">Whether this instance is using the enhanced signed data.</param>
    /// <returns>The result of verification, true if successful, false if not.</returns>
    bool Validate(X509Certificate2 signerPublic, bool useEnhanced);
}
