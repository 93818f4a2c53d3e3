using Torritix.DTM.Common;
using Newtonsoft.Json;
using System;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// The base transmission configuration.
    /// </summary>
    public record BaseTransmissionConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTransmissionConfiguration"/> type.
        /// </summary>
        /// <param name="priority">The transmission priority.</param>
        /// <param name="options">The <see cref="TransmissionOptions"/> setting to be passed to DTM.</param>
        public BaseTransmissionConfiguration(Priority priority, TransmissionOptions options)
        {
            // A derived record's value equality also compares Priority and Options.
            Priority = priority;
            Options = options;
        }

        /// <summary>
        /// The transmission priority.
        /// </summary>
        public Priority Priority { get; private init; }

        /// <summary>
        /// The <see cref="TransmissionOptions"/> setting to be passed to DTM.
        /// </summary>
        public TransmissionOptions Options { get; private init; }
    }

    /// <summary>
    /// The transmission configuration.
    /// </summary>
    [Serializable]
    public record TransmissionConfiguration : BaseTransmissionConfiguration
    {
        /// <summary>
        /// Constructor overload for <see cref="TransmissionConfiguration"/> type.
        /// </summary>
        /// <param name="schemaId">The ID of the schema for the transmission.</param>
        /// <param name="schemaVersion">The version of the schema for the transmission.</param>
        /// <param name="dataClassificationId">The data classification id.</param>
        /// <param name="priority">The transmission priority.</param>
        /// <param name="thumbprint">The thumbprint from metadata</param>
        public TransmissionConfiguration(int schemaId, int schemaVersion, DataClassificationId dataClassificationId, Priority priority, byte[] thumbprint)
            : this(schemaId, schemaVersion, dataClassificationId, priority, thumbprint, TransmissionOptions.NoOption)
        {
            // We are not setting any option.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmissionConfiguration"/> type.
        /// </summary>
        /// <param name="schemaId">The ID of the schema for the transmission.</param>
        /// <param name="schemaVersion">The version of the schema for the transmission.</param>
        /// <param name="dataClassificationId">The data classification id.</param>
        /// <param name="priority">The transmission priority.</param>
        /// <param name="thumbprint">The thumbprint from metadata</param>
        /// <param name="options">The <see cref="TransmissionOptions"/> setting to be passed to DTM.</param>
        [JsonConstructor]
        public TransmissionConfiguration(int schemaId, int schemaVersion, DataClassificationId dataClassificationId, Priority priority, byte[] thumbprint, TransmissionOptions options)
            : base(priority, options)
        {
            // SchemaId, SchemaVersion and DataClassificationId are copied by value. The thumbprint
            // below is not.
            SchemaId = schemaId;
            SchemaVersion = schemaVersion;
            DataClassificationId = dataClassificationId;
            // The caller's array is stored as is, so later writes to it show here. Record equality
            // compares the array by reference, so two configurations built from separate arrays
            // with equal bytes are not equal. ToString prints it as hex pairs through
            // BitConverter, for example {0x0A, 0xFF} prints as "0A-FF".
            Thumbprint = thumbprint;
        }

        /// <summary>
        /// The ID of the schema for the transmission.
        /// </summary>
        public int SchemaId { get; private init; }

        /// <summary>
        /// The version of the schema for the transmission.
        /// </summary>
        public int SchemaVersion { get; private init; }

        /// <summary>
        /// The data classification id.
        /// </summary>
        public DataClassificationId DataClassificationId { get; private init; }

        /// <summary>
        /// The thumbprint from metadata
        /// </summary>
        public byte[] Thumbprint { get; private init; }

        /// <summary>
        /// Prints the prety name for the class, it's members and their values.
        /// </summary>
        /// <returns>A string with all the information.</returns>
        public sealed override string ToString() =>
            $"{nameof(TransmissionConfiguration)} {{ {nameof(SchemaId)} = {SchemaId}, {nameof(SchemaVersion)} = {SchemaVersion}, {nameof(DataClassificationId)} = {DataClassificationId}, {nameof(Priority)} = {Priority}, {nameof(Thumbprint)} = {BitConverter.ToString(Thumbprint)}, {nameof(Options)} = {Options} }}";
    }
}
