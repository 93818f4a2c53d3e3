using System.Threading.Tasks;

namespace Torritix.TechHub.Client
{
    /// <summary>
    /// Represents the function provided to the developer for cancelling a periodic collection request
    /// </summary>
    public delegate Task CancelPeriodicCollectionRequest();
}
