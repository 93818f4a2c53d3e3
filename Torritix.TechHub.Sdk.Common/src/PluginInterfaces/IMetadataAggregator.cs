using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces
{
    /// <summary>
    /// Interface an orchestrator plugin should implement for the host to query metadata for certain core plugin.
    /// </summary>
    /// <typeparam name="TMetadata"> Any type of the metadata.</typeparam>
    public interface IMetadataAggregator<TMetadata> where TMetadata : IDatatypeMetadata
    {
        /// <summary>
        /// Retrieve the metadata for a specific datatype
        /// </summary>
        /// <param name="datatypeId">the datatype name, see <see cref="DatatypeId"/></param>
        /// <param name="ct">the canceling token</param>
        /// <returns>a <see cref="ValueTask"/> in which a <typeparamref name="TMetadata"/> can be sourced</returns>
        ValueTask<TMetadata> GetDatatypeMetadataAsync(DatatypeId datatypeId, CancellationToken ct);

        /// <summary>
        /// Retrieve the metadata for all datatypes available to this plugin
        /// </summary>
        /// <param name="ct">the canceling token</param>
        /// <returns>
        /// a <see cref="ValueTask"/>
        /// in which an enumerable set of <typeparamref name="TMetadata"/> can be sourced
        /// </returns>
        ValueTask<IEnumerable<TMetadata>> GetAllDatatypeMetadataAsync(CancellationToken ct);

        /// <summary>
        /// Retrieve the metadata for all datatypes whose commodity the same as the specified one
        /// </summary>
        /// <param name="commodityType"></param>
        /// <param name="ct"></param>
        /// <returns>
        /// a <see cref="ValueTask"/>
        /// in which an enumerable set of <typeparamref name="TMetadata"/> can be sourced
        /// </returns>
        /// <seealso cref="GetAllDatatypeMetadataAsync"/>
        ValueTask<IEnumerable<TMetadata>> GetDatatypeMetadataByCommodityAsync(CommodityType commodityType, CancellationToken ct);
    }
}
