using Newtonsoft.Json;
using System;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Value of one key and whether it exists. IsRequested is excluded from JSON, so it is not
    /// persisted.
    /// </summary>
    [Serializable]
    public class ConfigurationInfo
    {
        [JsonIgnore]
        public bool IsRequested { get; set; }
 
        public bool IsKeyAvailable { get; set; }

        public string KeyValue { get; set; }

        public ConfigurationInfo(bool isKeyAvailable, string keyValue)
        {
            IsKeyAvailable = isKeyAvailable;
            //to prevent invalid cache read, keyValue cannot be set if isKeyAvailable is false
            KeyValue = isKeyAvailable ? keyValue : null;
        }
    }
}
