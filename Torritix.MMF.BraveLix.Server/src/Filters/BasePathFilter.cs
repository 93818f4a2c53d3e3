/*
 * Holds a base path string fixed at construction and exposes it read-only.
 */
namespace Torritix.MMF.BraveLix.Server.Filters
{
    public class BasePathFilter
    {
        public BasePathFilter(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath {  get; }
    }
}
