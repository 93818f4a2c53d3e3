/*
 * Contract for draining a response cache asynchronously.
 */
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IDrainResponseCache
    {
        Task DrainResponseCacheAsync();
    }
}
