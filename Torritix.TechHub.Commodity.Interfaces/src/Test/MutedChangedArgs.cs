/*
 * Muted-change payload; JsonConstructor makes Json.NET build it through the constructor, since
 * Muted's setter is private.
 */
using Newtonsoft.Json;
using System;

namespace Torritix.TechHub.Commodity.Test
{
    public class MutedChangedArgs : EventArgs
    {
        public bool Muted { get; private set; }

        [JsonConstructor]
        public MutedChangedArgs(bool muted)
        {
            Muted = muted;
        }
    }
}
