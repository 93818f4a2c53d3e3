/*
 * Ensures every request carries a trace-id header, creating a new GUID when the client sent none.
 * It copies the id into HttpContext.Items under the same key so controllers can read it. When
 * routing has already matched a controller action, it logs the controller, action and method names
 * before passing the request on.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Threading.Tasks;

namespace Torritix.MMF.BraveLix.Server.Middleware;

public class LogActionMiddleware
{
    private const string TRACE_ID_HEADER = "trace-id";

    private readonly RequestDelegate _next;
    private readonly ILogger<LogActionMiddleware> _log;

    public LogActionMiddleware(RequestDelegate next, ILogger<LogActionMiddleware> log)
    {
        _next = next;
        _log = log;
    }

    public async Task InvokeAsync(HttpContext httpContext)
    {
        // append the traceid to the header
        if (!httpContext.Request.Headers.TryGetValue(TRACE_ID_HEADER, out var traceId))
        {
            // Produces a 36-character string such as 8-4-4-4-12 hex groups joined by hyphens.
            traceId = System.Guid.NewGuid().ToString();
            httpContext.Request.Headers.Append(TRACE_ID_HEADER, traceId);
        }

        // Store traceId in HttpContext.Items for logging within controllers
        httpContext.Items[TRACE_ID_HEADER] = traceId;

        var endpoint = httpContext.GetEndpoint();
        if (endpoint != null)
        {
            var action = endpoint.Metadata.GetMetadata<ControllerActionDescriptor>();
            if (action != null)
            {
                var controllerName = action.ControllerName;
                var actionName = action.ActionName;
                var methodInfo = action.MethodInfo;

                _log?.LogInformation($"TraceId: {traceId} - Invoked Action: {controllerName}/{actionName} - Method: {methodInfo.Name}");
            }
        }

        // Logging runs before this call, so it records that the action was invoked, not how it
        // finished.
        await _next(httpContext);
    }
}
