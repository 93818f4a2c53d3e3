/*
 * Records whether a key exists and, if so, the keys of its children. The constructor forces the
 * child list to null whenever the key is unavailable, and IsRequested is left out of JSON
 * serialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Torritix.Policy.Manager.Common
{
    [Serializable]
    public class ChildInfo
    {
        [JsonIgnore]
        public bool IsRequested { get; set; }

        public bool IsKeyAvailable { get; private set; }

        public List<string> ChildKeyValues { get; set; }

        public ChildInfo(bool isKeyAvailable, List<string> childKeyValues)
        {
            IsKeyAvailable = isKeyAvailable;
            ChildKeyValues = isKeyAvailable ? childKeyValues : null;
        }

    }
}
