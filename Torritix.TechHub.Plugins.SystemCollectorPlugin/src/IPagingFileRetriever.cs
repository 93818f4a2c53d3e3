/*
 * Declares one method that returns paging file details as a concrete List of PagingFileInfoEx
 * items, so callers receive a collection they can modify.
 */
namespace Torritix.TechHub.Plugins
{
    using System.Collections.Generic;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

    /// <summary>
    /// IPagingFileRetriever.
    /// </summary>
    public interface IPagingFileRetriever
    {
        List<PagingFileInfoEx> GetPagingFileInformation();
    }
}
