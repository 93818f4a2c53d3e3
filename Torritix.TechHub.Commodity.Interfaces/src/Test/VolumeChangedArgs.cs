/*
 * Volume-change payload that Json.NET rebuilds through its JsonConstructor-marked constructor.
 */
using Newtonsoft.Json;
using System; 

namespace Torritix.TechHub.Commodity.Test
{
    public class VolumeChangedArgs : EventArgs
    {
		public int Volume { get; private set; }

		[JsonConstructor]
		public VolumeChangedArgs(int volume)
        {
			Volume = volume;
		}
	}
}
