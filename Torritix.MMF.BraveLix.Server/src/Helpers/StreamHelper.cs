/*
 * Writes Server-Sent Events to an HTTP response. Each object becomes one "data:" line of camelCase
 * JSON, with enums written as names and a blank line after it, and a final [DONE] event closes the
 * stream.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using System;
using Newtonsoft.Json.Serialization;

namespace Torritix.MMF.BraveLix.Server.Helpers
{
    public class StreamHelper
    {
        private static readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Converters = { new StringEnumConverter() }
        };

        public static async Task WriteSseEventAsync<T>(T eventObject, HttpResponse Response)
        {
            // Default formatting keeps the JSON on one line, as a single data line needs. For
            // example, an object whose Text is "hi" is sent as data: {"text":"hi"} followed by a
            // blank line.
            var json = await Task.Run(() => JsonConvert.SerializeObject(eventObject, _jsonSettings));
            await Response.WriteAsync($"data: {json}\n\n");
        }

        public static async Task WriteSseDoneEventAsync(HttpResponse Response)
        {
            await Response.WriteAsync("data: [DONE]\n\n");
            // Only the done event flushes; ordinary events are not flushed here.
            await Response.Body.FlushAsync();
        }
    }
}
