/*
 * Registers BasePreRequisiteCheck middleware on the application builder and returns it for
 * chaining; it runs at the pipeline position where called.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Features;

namespace Torritix.MMF.BraveLix.Server.Filters
{
    public static class BasePreRequisiteCheckExtensions
    {
        public static IApplicationBuilder UseLocalhostOnly(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<BasePreRequisiteCheck>();
        }
    }
}
