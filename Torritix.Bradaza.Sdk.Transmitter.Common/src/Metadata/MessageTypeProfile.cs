namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    public class MessageTypeProfile
    {
        public int SchemaId { get; set; }
        public int SchemaVersion { get; set; }
        public int HeaderSchemaVersion { get; set; }
        public int DataTypeClassification { get; set; }
        public int IngestionType { get; set; }
        public int Priority { get; set; }
    }
}
