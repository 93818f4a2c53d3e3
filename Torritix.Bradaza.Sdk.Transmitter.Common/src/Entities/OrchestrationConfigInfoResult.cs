using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// Pairs the cached orchestration configuration with whether the call that fetched it
    /// succeeded.
    /// </summary>
    public class OrchestrationConfigInfoResult
    {
        /// <summary>
        /// Gets or sets the orchestration config
        /// </summary>
        public OrchestrationConfiguration OrchestrationConfig { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether API call is successful
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
