using System.Collections.Generic;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces
{
    /// <summary>
    /// An interface that defined for metadata production.
    /// </summary>
    /// <typeparam name="TMetadata"></typeparam>
    public interface IMetadataProducer<TMetadata> where TMetadata: IDatatypeMetadata
    {
        /// <summary>
        /// Fulfils request to retrieve metadata for all datasets.
        /// </summary>
        /// <returns>a <see cref="IEnumerable{TMetadata}"/> of <typeparamref name="TMetadata"/> objects</returns>
        IEnumerable<TMetadata> GetDatatypeMetadata();
    }
}
