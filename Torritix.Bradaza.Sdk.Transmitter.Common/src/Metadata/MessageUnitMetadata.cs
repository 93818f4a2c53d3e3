namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    /// <summary>
    /// One entry of a batch's metadata.json: the file in the archive and its event.
    /// </summary>
    public class MessageUnitMetadata
    {
        public string FNAME { get; set; }
        public string EDT { get; set; }
        public string TID { get; set; }
        public string BID { get; set; }
    }
}
