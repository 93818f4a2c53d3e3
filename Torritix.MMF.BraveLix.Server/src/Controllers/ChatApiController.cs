/*
 * Serves two chat-completion HTTP endpoints: one takes and returns OpenAI-shaped payloads, the
 * other LlamaStack-shaped ones. The constructor builds typed model callers from the injected
 * factory, each paired with an input and output converter. It lists the tool-capable and plain
 * text-to-text callers in a ModelCallerChain, once for blocking and once for streaming, and wraps
 * the streaming chain in a chat streamer. Each action logs the request, checks the messages and
 * then either writes server-sent events ending with a done event, or checks the model name and
 * returns one result. Exceptions raised inside the try blocks are turned into responses by
 * ExceptionHelper's Handle.
 */
using Torritix.MMF.BraveLix.Server.Attributes;
using Torritix.MMF.BraveLix.Server.Converters;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.MMF.BraveLix.Server.Services;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using static Torritix.MMF.BraveLix.Server.Helpers.ExceptionHelper;
using Microsoft.AspNetCore.Http.Extensions;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

namespace Torritix.MMF.BraveLix.Server.Controllers {
  [ApiController]
  [Produces("application/json")]
  public class ChatApiController : ControllerBase {

    private readonly ILogger<ChatApiController> _log;
    /// <summary>
    /// Chain used for non-streaming OpenAI requests, built from the tool-capable and plain
    /// text-to-text callers.
    /// </summary>
    private readonly IModelCaller<CreateChatCompletionRequest, CreateChatCompletionResponse> _blockingCaller;
    /// <summary>
    /// Streaming counterpart of the blocking chain; it is used only through _chatStreamer.
    /// </summary>
    private readonly IModelCaller<CreateChatCompletionRequest, CreateChatCompletionStreamResponse> _streamingCaller;
    /// <summary>
    /// Single LlamaStack caller that serves the blocking LlamaStack path and also feeds
    /// _lschatStreamer.
    /// </summary>
    private readonly IModelCaller<ChatCompletionRequest, LlamastackInferenceChatCompletionPost200Response> _lstextToText;
    private readonly IChatStreamers<CreateChatCompletionStreamResponse, CreateChatCompletionRequest> _chatStreamer;
    private readonly IChatStreamers<ChatCompletionResponseStreamChunkLlamaStack, ChatCompletionRequest> _lschatStreamer;

    /// <summary>
    /// Every caller is built here, once per controller instance, from the two injected factories.
    /// </summary>
    public ChatApiController(
            IModelCallerFactory mcf,
            IChatStreamerFactory csf,
            ILogger<ChatApiController> log
    ) {
      // blocking endpoints
      var toolTextToText = mcf.CreateModelCaller<
        ITextToTextWithTools,
        TextToTextWithToolsInput,
        TextToTextWithToolsOutput,
        CreateChatCompletionRequest,
        CreateChatCompletionResponse
      >(
        OpenAITextToTextWithToolsConverter.InputConverter,
        OpenAITextToTextWithToolsConverter.OutputConverter
      );

      // streaming counterpart
      var toolStreamingTextToText = mcf.CreateModelCaller<
        ITextToTextWithTools,
        TextToTextWithToolsInput,
        TextToTextWithToolsOutput,
        CreateChatCompletionRequest,
        CreateChatCompletionStreamResponse
      >(
        OpenAITextToTextWithToolsConverter.InputConverter,
        new OpenAITextToTextWithToolsStreamingConverter()
      );

      // blocking endpoints
      var textToText = mcf.CreateModelCaller<
        ITextToText,
        TextToTextInput,
        TextToTextOutput,
        CreateChatCompletionRequest,
        CreateChatCompletionResponse
      >(
        OpenAITextToTextConverter.InputConverter,
        OpenAITextToTextConverter.OutputConverter
      );

      // streaming counterpart
      var textToTextStreamingCaller = mcf.CreateModelCaller<
        ITextToText,
        TextToTextInput,
        TextToTextOutput,
        CreateChatCompletionRequest,
        CreateChatCompletionStreamResponse
      >(
        OpenAITextToTextConverter.InputConverter,
        new OpenAITextToTextStreamingConverter()
      );

      // The tool-capable caller is listed before the plain text caller, and both use the same
      // request and response types.
      _blockingCaller = new ModelCallerChain<CreateChatCompletionRequest, CreateChatCompletionResponse>([
        toolTextToText,
        textToText
      ]);
      _streamingCaller = new ModelCallerChain<CreateChatCompletionRequest, CreateChatCompletionStreamResponse>([
        toolStreamingTextToText,
        textToTextStreamingCaller
      ]);
      // The OpenAI streamer wraps the streaming chain rather than the blocking one.
      _chatStreamer = csf.CreateOpenAIChatStreamer(_streamingCaller);


      _lstextToText = mcf.CreateModelCaller<
        ITextToText,
        TextToTextInput,
        TextToTextOutput,
        ChatCompletionRequest,
        LlamastackInferenceChatCompletionPost200Response
      >(LlamaStackTextToTextConverter.InputConverter, LlamaStackTextToTextConverter.OutputConverter);

      // The LlamaStack streamer is built over the same caller that the blocking LlamaStack branch
      // uses, not over a separate streaming caller.
      _lschatStreamer = csf.CreateLlamaStackChatStreamer(_lstextToText);

      _log = log;
    }

    /// <summary>
    /// Handles OpenAI-style chat completions and returns either an SSE stream or a single JSON
    /// result, depending on the Stream flag.
    /// </summary>
    [HttpPost]
    [Route("/v1/openai/chat/completions")]
    [Consumes("application/json")]
    [ValidateModelState]
    [ProducesResponseType(statusCode: 500)]
    public virtual async Task<IActionResult> CreateChatCompletionAsync([FromBody] CreateChatCompletionRequest createChatCompletionRequest, CancellationToken cancellationToken = default)
    {
      // This check sits outside the try block, so a null body throws instead of being converted by
      // Handle.
      ArgumentNullException.ThrowIfNull(createChatCompletionRequest);

      string traceId = Request.GetTraceId();
      string requestJson = JsonConvert.SerializeObject(createChatCompletionRequest);
      // The full request body is logged at Debug level, tagged with the trace id so later log
      // lines can be matched to it.
      _log.LogDebug("TraceId: {TraceId} - Chat Completions Request: {RequestJson}", traceId, requestJson);

      try {
        // A null and an empty message list both give 400 before any model work or streaming
        // starts.
        if (createChatCompletionRequest.Messages == null || createChatCompletionRequest.Messages.Count <= 0) {
          _log.LogError("TraceId: {TraceId} - {Message}", traceId, "Request was sent with empty message array");
          return BadRequest("Request was sent with empty message array");
        }

        // A missing Stream value counts as false, so the request takes the blocking path.
        if (createChatCompletionRequest.Stream.GetValueOrDefault()) {

          // Add default headers for streaming
          Response.Headers.Append("Content-Type",  new StringValues("text/event-stream"));
          Response.Headers.Append("Cache-Control", new StringValues("no-cache"));
          Response.Headers.Append("Connection",    new StringValues("keep-alive"));
          // These headers mark the response as an uncached event stream and tell a buffering
          // reverse proxy such as nginx to pass chunks through at once.
          Response.Headers.Append("X-Accel-Buffering", new StringValues("no"));
          Response.Headers.Append("Content-Security-Policy", new StringValues("default-src 'self';")); 

          // Each chunk is written as its own SSE event as soon as the streamer yields it, and the
          // token stops the enumeration.
          await foreach (var msg in _chatStreamer.StreamChatCompletionAsync(createChatCompletionRequest, cancellationToken)) {
            await StreamHelper.WriteSseEventAsync(msg, Response);
          }

          // The done event is sent only after the stream ends without an exception.
          await StreamHelper.WriteSseDoneEventAsync(Response);

          // The body has already been written, so an empty result keeps MVC from writing anything
          // further.
          return new EmptyResult();
        }

        var model = createChatCompletionRequest.Model;

        // Only the blocking branch reaches this model-name check, because the streaming branch has
        // already returned.
        if (!await _blockingCaller.IsModelNameSupportedAsync(model, cancellationToken)) {
          _log.LogError("TraceId: {TraceId} - Invalid model name.", traceId);
          return new BadRequestObjectResult("Invalid model name.");
        }

        var result = await _blockingCaller.RunAsync(createChatCompletionRequest, model, traceId, cancellationToken);
        // The response's Model field is overwritten with the name the client requested.
        result.Model = model;

        return new ObjectResult(result);

      }
      catch (Exception e) {
        // Failures during streaming also end up here, including those raised after events have
        // already been sent.
        return e.Handle(HttpContext, traceId, _log);
      }
    }

    /// <summary>
    /// Handles LlamaStack-style chat completion and uses ModelId rather than Model as the model
    /// name.
    /// </summary>
    [HttpPost]
    [Route("/v1/inference/chat-completion")]
    [Consumes("application/json")]
    [ValidateModelState]
    public virtual async Task<IActionResult> LlamastackInferenceChatCompletionPostAsync([FromBody] ChatCompletionRequest chatCompletionRequest, [FromHeader(Name = "X-LlamaStack-ProviderData")] string xLlamaStackProviderData, CancellationToken cancellationToken = default) {
      ArgumentNullException.ThrowIfNull(chatCompletionRequest);

      string traceId = Request.GetTraceId();
      string requestJson = JsonConvert.SerializeObject(chatCompletionRequest);
      _log.LogDebug("TraceId: {TraceId} - Chat Completions Request: {RequestJson}", traceId, requestJson);
      try {

        if (chatCompletionRequest.Messages == null || chatCompletionRequest.Messages.Count <= 0) {
          _log.LogError("TraceId: {TraceId} - {Message}", traceId, "Request was sent with empty message array");
          return BadRequest("Request was sent with empty message array");
        }

        // Rejects the request only when every message has null or whitespace content; for example,
        // contents "" and " " give 400, while "" and "hi" pass.
        if((chatCompletionRequest.Messages?.Any(m => !string.IsNullOrWhiteSpace(m.Content))) == false)
        {
          _log.LogError("TraceId: {TraceId} - {Message}", traceId, "Request was sent with empty content in messages field.");
          return BadRequest("Request was sent with empty content in messages field.");
        }
        
        // Only an explicit true streams; a null Stream value takes the blocking path.
        if (chatCompletionRequest.Stream == true) {

          // Add default headers for streaming
          Response.Headers.Append("Content-Type",  new StringValues("text/event-stream"));
          Response.Headers.Append("Cache-Control", new StringValues("no-cache"));
          Response.Headers.Append("Connection",    new StringValues("keep-alive"));
          // Unlike the OpenAI branch, no Content-Security-Policy header is added here.
          Response.Headers.Append("X-Accel-Buffering", new StringValues("no"));

          await foreach (var msg in _lschatStreamer.StreamChatCompletionAsync(chatCompletionRequest, cancellationToken)) {
            // Null chunks from the streamer are skipped, so they produce no SSE event.
            if (msg != null) {
              await StreamHelper.WriteSseEventAsync(msg, Response);
            }
          }

          await StreamHelper.WriteSseDoneEventAsync(Response);

          return new EmptyResult();
        }

        var model = chatCompletionRequest.ModelId;

        if (!await _lstextToText.IsModelNameSupportedAsync(model, cancellationToken)) {
          _log.LogError("TraceId: {TraceId} - Invalid model name.", traceId);
          return new BadRequestObjectResult("Invalid model name.");
        }

        // The result is returned as produced, with no Model overwrite like the one in the OpenAI
        // action.
        var result = await _lstextToText.RunAsync(chatCompletionRequest, model, traceId, cancellationToken);

        return new ObjectResult(result);
      } catch (Exception e) {
        return e.Handle(HttpContext, traceId, _log);
      }
    }
  }
}
