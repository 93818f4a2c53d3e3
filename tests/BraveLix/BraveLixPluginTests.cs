using System.Net.Sockets;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.MMF.BraveLix;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.MMF.BraveLix.Server.Streamers;
using Microsoft.Extensions.Logging.Abstractions;
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.BraveLix;

/// <summary>
/// 014 (Torritix.MMF.BraveLix.Plugin) with its server (015), behind the plugin validation: an agent with the wildcards of
/// the BraveLix sub-agent (016) and no schema constructs and starts the plugin, which starts the local REST server as
/// its policy says. With the mock SDK that appsettings.json can ask for (MMFSdk:MockEnabled), the policy is the mock
/// policy (web server on, port 8080, every application) and the models are the mock models. Without it the plugin takes
/// the policy plugin (087), whose start the agent does not wait on for ever: that plugin runs once the policy manager
/// (081) has the agent's start.
/// </summary>
[Collection("ModelManagement")]
public class BraveLixPluginTests
{
    private static readonly string[] BraveLixWildcards =
    [
        "Torritix.Client.Framework.Plugin.*.dll", "Torritix.UnifiedAgent.*.dll", "Torritix.ModelManagement.Framework.Sdk.dll",
        "Torritix.MMF.BraveLix.Plugin.dll", "Torritix.TechHub.Instrumentation.Sdk.dll", "Torritix.Policy.Manager.Client.dll",
        "Torritix.Policy.Adapter.Intune.dll", "Torritix.ModelManagement.Framework.PolicyPlugin.dll",
    ];

    [Fact]
    public async Task ThePluginStartsTheServerWhichListsTheModelsOfTheSdk()
    {
        var settings = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
        await File.WriteAllTextAsync(settings, """{ "MMFSdk": { "MockEnabled": true } }""");
        var (agent, log) = AgentRunner.Run(BraveLixWildcards);
        try
        {
            Assert.Contains($"Plugin {typeof(BraveLixPlugin).FullName} started", log);
            using var http = new HttpClient();
            HttpResponseMessage? response = null;
            for (var until = DateTime.UtcNow.AddSeconds(20); response == null && DateTime.UtcNow < until;)
            {
                try
                {
                    response = await http.GetAsync("http://localhost:8080/v1/openai/models");
                }
                catch (HttpRequestException)
                {
                    await Task.Delay(200);
                }
            }

            Assert.NotNull(response);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, body);
            using var list = System.Text.Json.JsonDocument.Parse(body);
            Assert.Equal("list", list.RootElement.GetProperty("object").GetString());
            var capabilities = list.RootElement.GetProperty("data").EnumerateArray()
                .ToDictionary(m => m.GetProperty("id").GetString()!, m => m.GetProperty("capability").GetString());
            // A model that offers several capabilities is listed once, with all of them.
            Assert.Equal("ImageSegmentation,ImageUpscaling", capabilities["real-esrgan"]);
            Assert.Equal("Transcription", capabilities["whisper"]);
        }
        finally
        {
            agent.StopThread();
            File.Delete(settings);
        }
    }

    [Fact]
    public async Task InRealModeThePluginStartsTheServerOnThePolicysPortOnceThePolicyPluginRuns()
    {
        var (agent, _) = AgentRunner.Run(BraveLixWildcards);
        try
        {
            var policy = agent.FindPluginByType<IProAIStudioPolicy>();
            var connected = false;
            for (var until = DateTime.UtcNow.AddSeconds(30); !connected && DateTime.UtcNow < until;)
            {
                try
                {
                    using var client = new TcpClient();
                    await client.ConnectAsync("localhost", policy.ServerListenerPort);
                    connected = true;
                }
                catch (Exception e) when (e is SocketException or InvalidOperationException)
                {
                    await Task.Delay(200);
                }
            }

            Assert.IsType<PluginRunningCondition>(await ((IFrameworkPluginConditionNotification)policy).CurrentConditionAsync());
            Assert.True(connected, AgentRunner.ReadLog(agent));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task TheLlamaStackChatStreamSendsEachFragmentOnceAndMarksTheLastAsTheEndOfTheMessage()
    {
        var stream = new LlamaStackChatStream(new FragmentCaller("Hel", "lo"), NullLogger.Instance, new ChannelTaskConnectorLlamaStack());
        var request = new ChatCompletionRequest { ModelId = "llama", Messages = [new ChatCompletionRequestMessagesInner()] };

        var chunks = new List<ChatCompletionResponseStreamChunkLlamaStack>();
        await foreach (var chunk in stream.StreamChatCompletionAsync(request, CancellationToken.None))
        {
            chunks.Add(chunk);
        }

        Assert.Equal(["Hel", "lo"], chunks.Select(c => c.Event.Delta.Text));
        Assert.Equal([default, StopReason.EndOfMessage], chunks.Select(c => c.Event.StopReason));
    }

    [Fact]
    public async Task TheLlamaStackChatStreamSendsEarlierFragmentsAsProgressAndOnlyTheLastAsComplete()
    {
        var stream = new LlamaStackChatStream(new FragmentCaller("Hel", "lo", "!"), NullLogger.Instance, new ChannelTaskConnectorLlamaStack());
        var request = new ChatCompletionRequest { ModelId = "llama", Messages = [new ChatCompletionRequestMessagesInner()] };

        var chunks = new List<ChatCompletionResponseStreamChunkLlamaStack>();
        await foreach (var chunk in stream.StreamChatCompletionAsync(request, CancellationToken.None))
        {
            chunks.Add(chunk);
        }

        Assert.Equal([ChatCompletionResponseEventType.Progress, ChatCompletionResponseEventType.Progress, ChatCompletionResponseEventType.Complete],
            chunks.Select(c => c.Event.EventType));
    }

    private sealed class FragmentCaller(params string[] fragments) : IModelCaller<ChatCompletionRequest, LlamastackInferenceChatCompletionPost200Response>
    {
        public Task<LlamastackInferenceChatCompletionPost200Response> RunAsync(ChatCompletionRequest input, string? modelName = default, string? traceId = default, CancellationToken ct = default) =>
            throw new NotSupportedException();

        public Task StreamAsync(ChatCompletionRequest input, Action<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>> func, string? modelName = default, string? traceId = default, CancellationToken cancellationToken = default)
        {
            foreach (var fragment in fragments)
            {
                func(new(new LlamastackInferenceChatCompletionPost200Response { CompletionMessage = new CompletionMessage { Content = fragment } }, null, false));
            }

            func(new(null, null, true));
            return Task.CompletedTask;
        }

        public Task<bool> IsModelNameSupportedAsync(string modelName, CancellationToken ct) => Task.FromResult(true);
    }
}
