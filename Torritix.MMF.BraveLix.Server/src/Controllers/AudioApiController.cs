using Torritix.MMF.BraveLix.Server.Attributes;
using Torritix.MMF.BraveLix.Server.Converters;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.MMF.BraveLix.Server.Services;
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DotNext;

namespace Torritix.MMF.BraveLix.Server.Controllers;

/// <summary>
/// Audio Transcription Api controller class
/// </summary>
[ApiController]
[Produces("application/json")]
public class AudioApiController : ControllerBase
{
    private ILogger<AudioApiController> logger;
    private IFilesValidator filesValidator;
    private IAudioProcessingHelper audioProcessingHelper;
    /// <summary>
    /// Upper bound on clip length. Longer uploads are rejected with 400 rather than split on the
    /// server.
    /// </summary>
    private readonly TimeSpan MaximumAudioLength = TimeSpan.FromSeconds(30);
    private readonly IModelCaller<CreateTranscriptionRequest, CreateTranscriptionResponseJson> _transcribeAudio;


    public AudioApiController(IModelCallerFactory mcf, ILogger<AudioApiController> log, IFilesValidator filesValidator, IAudioProcessingHelper audioProcessingHelper)
    {
        logger = log;
        this.filesValidator = filesValidator;
        this.audioProcessingHelper = audioProcessingHelper;
        // The converters map between the OpenAI-shaped request and response and the audio
        // transcription capability's input and output types.
        _transcribeAudio = mcf.CreateModelCaller<IAudioTranscription, AudioTranscriptionInput, AudioTranscriptionOutput, CreateTranscriptionRequest, CreateTranscriptionResponseJson>(
                    OpenAIAudioToTextConverter.InputConverterForTranscription, OpenAIAudioToTextConverter.OutputConverterForTranscription);
    }


    /// <summary>
    /// Transcribes audio into the input language.
    /// </summary>
    /// <param name="file">The audio file to transcribe, in one of these formats: flac, mp3, wav.</param>
    /// <param name="model">ID of the model to use.</param>
    /// <param name="language">Currently only English is supported. </param>
    /// <param name="prompt">An optional text to guide the model&#39;s style or continue the previous audio segment.</param>
    /// <param name="responseFormat"></param>
    /// <param name="temperature">The sampling temperature, between 0 and 1. Higher values like 0.8 make the output more random, while lower values like 0.2 make it more focused and deterministic. If set to 0, the model will use log probability to automatically increase the temperature until certain thresholds are hit. (optional, default to 0)</param>
    /// <param name="timestampGranularities">The timestamp granularities to populate for this transcription. Any of these options: word, or segment. Note: There is no additional latency for segment timestamps, but generating word timestamps incurs additional latency. (optional, default to [&quot;segment&quot;])</param>
    /// <param name="stream">Streams the response. (optional, default to false)</param>
    /// <param name="cancellationToken">If your request has been cancelled.</param>
    /// <response code="200">OK</response>
    /// <response code="400">Bad request</response>
    /// <response code="500">Internal server error</response>
    [HttpPost]
    [Route("/v1/openai/audio/transcriptions")]
    [ValidateModelState]
    [Consumes("multipart/form-data")]
    [ProducesResponseType(statusCode: 500)]
    public virtual async Task<IActionResult> CreateTranscriptionAsync([Required] IFormFile file, [FromForm][Required] string model, [FromForm(Name = "language")] string? language, [FromForm(Name = "prompt")] string? prompt, [FromForm(Name = "response_format")] AudioResponseFormat? responseFormat, [FromForm(Name = "temperature")] float? temperature, [FromForm(Name = "timestamp_granularities[]")] List<string> timestampGranularities, [FromQuery(Name = "stream")] Boolean stream = default, CancellationToken cancellationToken = default)
    {
        string traceId = Request.GetTraceId();
        // Streaming is read from the query string, not the form, and is refused before any other
        // validation. A streaming request with a bad file or model therefore still gets 501, not
        // 400.
        if (stream)
        {
            logger.LogError($"TraceId: {traceId} - Streaming is not currently supported for Whisper models.");
            return this.StatusCode(501, "Streaming is not currently supported for Whisper models.");
        }

        // The pattern accepts "en" alone or "en" with a two-letter region, such as "en-us" or
        // "EN-GB" after lowering, but not "eng" or "en-us-x". A null language skips the check, and
        // an empty string fails it.
        if (language != null && !Regex.IsMatch(language.ToLower(), "^en(-[a-z]{2})?$"))
        {
            logger.LogError($"TraceId: {traceId} - Model only supports English.");
            return BadRequest("Model only supports English.");
        }
        // A non-null result means the file failed validation, and its ErrorMessage is sent back to
        // the client as the 400 body.
        var fileValidationResult = filesValidator.ValidateAudioFile(file);
        if (fileValidationResult != null)
        {
            logger.LogError($"TraceId: {traceId} - " + fileValidationResult.ErrorMessage);
            return BadRequest(fileValidationResult.ErrorMessage);
        }

        // The model name is checked only after the language and file checks pass, so a request
        // that is bad in several ways reports the first failure in this order.
        if (!await _transcribeAudio.IsModelNameSupportedAsync(model, cancellationToken))
        {
            logger.LogError($"TraceId: {traceId} - " + "Invalid model name.");
            return BadRequest("Invalid model name.");
        }

        // Only the duration check, the audio decoding and the model call run inside the handler
        // below. Errors in the earlier checks are not caught here.
        try
        {
            // check file duration
            var duration = await audioProcessingHelper.GetAudioFileDurationAsync(file);
            // The limit is exclusive, so a clip of exactly 30 seconds is accepted. This check runs
            // before decoding, so an overlong file is never converted to a float array.
            if (duration > MaximumAudioLength)
            {
                // This reads "batch audio into 30 seconds segments". The number comes from
                // MaximumAudioLength.TotalSeconds, so the message follows any change to the limit.
                string message = $"Audio file duration is too long, batch audio into {MaximumAudioLength.TotalSeconds} seconds segments.";
                logger.LogError($"TraceId: {traceId} - " + message);
                return BadRequest(message);
            }

            var audioData = await audioProcessingHelper.ConvertAudioFileToFloatArrayAsync(file);
            CreateTranscriptionRequest request = new CreateTranscriptionRequest()
            {
                AudioData = audioData ?? null,
                Language = language ?? string.Empty,
                Prompt = prompt ?? string.Empty,
                ResponseFormat = responseFormat ?? null,
                Temperature = temperature ?? default,
                TimestampGranularities = timestampGranularities ?? null
            };
            // The caller's result is returned as the body with the default status, so the response
            // shape is whatever RunAsync returns.
            return new ObjectResult(await _transcribeAudio.RunAsync(request, model, traceId, cancellationToken));
        }
        catch (Exception ex)
        {
            // All failures from duration reading, decoding and the model call go through the
            // shared handler, which chooses the status code and logs with the trace id.
            return ex.Handle(this.HttpContext, traceId, logger);
        }
    }

    /// <summary>
    /// Translates audio into English.
    /// </summary>
    /// <param name="file">The audio file to translate, in one of these formats: flac, mp3, wav.</param>
    /// <param name="model"></param>
    /// <param name="prompt">An optional text to guide the model&#39;s style or continue the previous audio segment.</param>
    /// <param name="responseFormat"></param>
    /// <param name="temperature">The sampling temperature, between 0 and 1. Higher values like 0.8 make the output more random, while lower values like 0.2 make it more focused and deterministic. If set to 0, the model will use log probability to automatically increase the temperature until certain thresholds are hit. (optional, default to 0)</param>
    /// <param name="stream">Streams the response. (optional, default to false)</param>
    /// <response code="501">Not implemented</response>
    [HttpPost]
    [Route("/v1/openai/audio/translations")]
    [ValidateModelState]
    [Consumes("multipart/form-data")]
    [ProducesResponseType(statusCode: 501)]
    public IActionResult CreateTranslation([Required] IFormFile file, [FromForm][Required] CreateTranscriptionRequestModel model, [FromForm(Name = "prompt")] string prompt, [FromForm(Name = "response_format")] AudioResponseFormat? responseFormat, [FromForm(Name = "temperature")] float? temperature, [FromQuery(Name = "stream")] Boolean? stream = default)
    {
        // No trace id is read or logged here, unlike the transcription endpoint. The call returns
        // 501 without reading any of its inputs.
        logger.LogError("Audio translation is not currently supported for Whisper models.");
        return this.StatusCode(501);
    }
}
