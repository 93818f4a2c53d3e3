namespace Torritix.MMF.BraveLix.Server.Services;

public static class HttpRequestExtensions
{
    /// <summary>
    /// The trace id of the request, which LogActionMiddleware sets where the client sent none.
    /// </summary>
    public static string GetTraceId(this HttpRequest request)
    {
        if (request.HttpContext.Items.TryGetValue("trace-id", out var item) && item is not null)
            return item.ToString() ?? string.Empty;
        return request.Headers["trace-id"].ToString();
    }
}
