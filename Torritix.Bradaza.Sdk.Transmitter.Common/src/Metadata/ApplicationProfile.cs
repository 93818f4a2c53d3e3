using System.Collections.Generic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata
{
    /// <summary>
    /// The application whose data is sent.
    /// </summary>
    public class ApplicationProfile
    {
        public string ApplicationId { get; set; }
        public string SourceAgent { get; set; }
        public string SourceVersion { get; set; }
        public Dictionary<string, string> AppMetadata { get; set; }
    }
}
