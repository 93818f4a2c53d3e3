namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;

    /// <summary>
    /// This is the final state object of the End Point Configuration
    /// </summary>
    public class EndpointConfigInfoResult
    {
        /// <summary>
        /// Gets or sets the endpoint configuration
        /// </summary>
        public EndpointConfiguration EndpointConfig { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether API call is successful
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
