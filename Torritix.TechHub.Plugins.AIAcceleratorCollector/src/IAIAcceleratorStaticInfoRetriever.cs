/*
 * Declares the retrieval step the collector calls to obtain every accelerator record.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
	public interface IAIAcceleratorStaticInfoRetriever
	{
		public List<AIAcceleratorStaticInfoEx> GetAllAIAcceleratorStaticInfo();
	}
}
