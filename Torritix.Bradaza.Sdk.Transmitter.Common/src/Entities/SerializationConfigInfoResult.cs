namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;

    /// <summary>
    /// This is the final state object of the Serialization Configuration
    /// </summary>
    public class SerializationConfigInfoResult
    {
        /// <summary>
        /// Gets or sets the serialization configuration
        /// </summary>
        public SerializationConfiguration SerializationConfig { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether API call is successful
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
