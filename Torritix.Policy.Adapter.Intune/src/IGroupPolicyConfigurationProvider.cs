namespace Torritix.Policy.Adapter.Intune
{
    using Microsoft.Extensions.Configuration;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides a definition for a GroupPolicyConfigurationProvider.
    /// </summary>
    public interface IGroupPolicyConfigurationProvider : IConfigurationProvider
    {
        /// <summary>
        /// Gets a value indicating whether the GroupPolicyConfigurationProvider is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the GroupPolicyConfigurationProvider.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task InitializeAsync(CancellationToken cancellationToken);
    }
}
