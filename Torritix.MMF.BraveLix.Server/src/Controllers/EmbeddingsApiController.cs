/*
 * Serves OpenAI-style embedding requests by choosing between two model callers on the model name:
 * any name containing "clip" in any letter case goes to the multimodal caller, and every other
 * name goes to the text caller. Both callers are built once in the constructor from the factory,
 * each paired with converters that map the shared CreateEmbeddingRequest and
 * CreateEmbeddingResponse types to and from that capability's own input and output. The multimodal
 * path requires text or images or both, checks image content and base64 size, and stores converted
 * images on the request before running it. A second route always answers 501.
 */
using Torritix.MMF.BraveLix.Server.Attributes;
using Torritix.MMF.BraveLix.Server.Converters;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.MMF.BraveLix.Server.Services;
using Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;

namespace Torritix.MMF.BraveLix.Server.Controllers
{
    /// <summary>
    /// Represents the API controller for handling embeddings-related operations.
    /// </summary>
    [ApiController]
    [Produces("application/json")]
    public class EmbeddingsApiController : ControllerBase
    {
        private readonly ILogger<EmbeddingsApiController> _log;
        private readonly IModelCaller<CreateEmbeddingRequest, CreateEmbeddingResponse> _multimodalEmbedding;
        private readonly IModelCaller<CreateEmbeddingRequest, CreateEmbeddingResponse> _textEmbedding;
        private readonly IFilesValidator _fileValidator;
        private readonly IImageProcessingHelper _imageProcessingHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddingsApiController"/> class.
        /// </summary>
        /// <param name="mcf">The model caller factory.</param>       
        /// <param name="log">The logger instance.</param>        
        public EmbeddingsApiController(IModelCallerFactory mcf, IFileService fileService, IFilesValidator fileValidator, IImageProcessingHelper imageProcessingHelper, ILogger<EmbeddingsApiController> log)
        {
            _fileValidator = fileValidator;
            // Only this dependency is null-checked here; the logger and validator are stored as
            // given, and the factory is used right away.
            _imageProcessingHelper = imageProcessingHelper ?? throw new ArgumentNullException(nameof(imageProcessingHelper));
            // Both callers share request and response types, so the endpoint can hand the same
            // deserialized request to either one and only the converters differ.
            _multimodalEmbedding = mcf.CreateModelCaller<IMultimodalEmbedding, MultimodalEmbeddingInput, MultimodalEmbeddingOutput, CreateEmbeddingRequest, CreateEmbeddingResponse>(
                OpenAIMultimodalEmbeddingConverter.ClipInputConverter, OpenAIMultimodalEmbeddingConverter.ClipOutputConverter);
            _textEmbedding = mcf.CreateModelCaller<ITextEmbedding, TextEmbeddingInput, TextEmbeddingOutput, CreateEmbeddingRequest, CreateEmbeddingResponse>(
                OpenAITextEmbeddingConverter.InputConverter, OpenAITextEmbeddingConverter.OutputConverter);
            _log = log;
        }

        /// <summary>
        /// Creates text or clip (imaging and text) embeddings based on the provided request.
        /// </summary>
        /// <param name="createEmbeddingRequest">The request containing the input text, model, and other parameters.</param>
        /// <returns>An <see cref="IActionResult"/> representing the result of the operation.</returns> 
        [Route("/v1/openai/embeddings")]
        [HttpPost]
        [Consumes("application/json")]
        [ValidateModelState]
        [RequestSizeLimit(104857600L)]
        [RequestFormLimits(MultipartBodyLengthLimit = 104857600L)]
        public virtual async Task<IActionResult> CreateEmbeddingAsync([FromBody] CreateEmbeddingRequest createEmbeddingRequest, CancellationToken cancellationToken = default)
        {
            var traceId = Request.GetTraceId();
            // For example "ViT-CLIP-B32" lowercases to a string containing "clip" and takes the
            // multimodal path; a null or blank model skips this test and is judged by the text
            // caller's support check below.
            if (!string.IsNullOrWhiteSpace(createEmbeddingRequest.Model) && createEmbeddingRequest.Model.ToLower().Contains("clip"))
            {
                return await CreateClipEmbeddingAsync(createEmbeddingRequest, cancellationToken);
            }

            // The name is checked before any work, so an unsupported model gets a 400 with a fixed
            // message and the caller never runs.
            if (!await _textEmbedding.IsModelNameSupportedAsync(createEmbeddingRequest.Model, cancellationToken))
            {
                _log.LogError($"TraceId: {traceId} - Invalid model name.");
                return new BadRequestObjectResult("Invalid model name.");
            }
            try
            {                
                var response = await _textEmbedding.RunAsync(createEmbeddingRequest, createEmbeddingRequest.Model, traceId, cancellationToken);
                // The response's model is overwritten with the requested name, so the client sees
                // the name it sent whatever the converter set.
                response.Model = createEmbeddingRequest.Model;
                return new ObjectResult(response);
            }
            catch (InvalidDataException ex)
            {
                // This catch comes before the general one, so an InvalidDataException becomes a
                // 400 with its own message instead of going through ExceptionHelper; the
                // multimodal path has no such case.
                return new BadRequestObjectResult(ex.Message);
            }
            catch (Exception ex)
            {
                return ExceptionHelper.Handle(ex, HttpContext, traceId, _log);                
            }
        }

        /// <summary>
        /// Creates text and/or vision embeddings using the CLIP model.
        /// </summary>
        /// <param name="createEmbeddingRequest">The request containing the embedding creation parameters.</param>
        /// <returns>An <see cref="IActionResult"/> representing the result of the operation.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the createEmbeddingRequest is null.</exception>
        private async Task<IActionResult> CreateClipEmbeddingAsync(CreateEmbeddingRequest createEmbeddingRequest, CancellationToken cancellationToken = default)
        {
            // The trace id falls back to an empty string because it is passed on to the validator
            // and to RunAsync.
            var traceId = Request.GetTraceId() ?? string.Empty;
            ArgumentNullException.ThrowIfNull(createEmbeddingRequest);
            if (!await _multimodalEmbedding.IsModelNameSupportedAsync(createEmbeddingRequest.Model, cancellationToken))
            {
                _log.LogError($"TraceId: {traceId} - Invalid model name.");
                return new BadRequestObjectResult("Invalid model name.");
            }

            // Each property is validated separately; a result equal to ValidationResult.Success
            // means that property passed.
            var resultInput = _fileValidator.ValidateProperty(createEmbeddingRequest, "Input", traceId, _log);
            var resultImage = _fileValidator.ValidateProperty(createEmbeddingRequest, "Images", traceId, _log);

            // The request is rejected only when both fail, so a request with just text or just
            // images still goes ahead.
            if (resultInput != ValidationResult.Success && resultImage != ValidationResult.Success)
            {
                _log.LogError($"TraceId: {traceId} - Invalid input. No text or image provided.");
                return new BadRequestObjectResult("Invalid input. No text or image provided.");
            }

            if (resultInput == ValidationResult.Success && resultImage != ValidationResult.Success)
            {
                _log.LogDebug($"Valid input. No image provided.");
            }
            else if (resultImage == ValidationResult.Success && resultInput != ValidationResult.Success)
            {
                _log.LogDebug($"Valid input. No text provided.");
            }
            else
            {
                _log.LogDebug($"Valid input. Text and image provided.");
            }

            // Image checks and conversion run only when the list exists and has at least one
            // entry; an empty list is treated like no images.
            if (createEmbeddingRequest.Images is not null)
            {
                if (createEmbeddingRequest?.Images.Count > 0)
                {
                    // A non-null result means the content check failed, and its message is
                    // returned as the 400 body.
                    var result = _fileValidator.ValidateFileContent(createEmbeddingRequest.Images ?? [], "CreateClipEmbeddingAsync");
                    if (result is not null)
                    {
                        _log.LogError($"TraceId: {traceId} - {result.ErrorMessage}");
                        return new BadRequestObjectResult(result.ErrorMessage);
                    }

                    // The size check runs only after the content check has passed.
                    var resultSize = _fileValidator.ValidateBase64FilesSize(createEmbeddingRequest.Images ?? [], "CreateClipEmbeddingAsync");
                    if (resultSize is not null)
                    {
                        _log.LogError($"TraceId: {traceId} - {resultSize.ErrorMessage}");
                        return new BadRequestObjectResult(resultSize.ErrorMessage);
                    }

                    // The converted images are stored on the same request object that is then
                    // passed to RunAsync.
                    createEmbeddingRequest.ImagesCC = await _imageProcessingHelper.CreateCCImagesListAsync(createEmbeddingRequest.Images, cancellationToken);
                }
            }
            
            try
            {                
                var response = await _multimodalEmbedding.RunAsync(createEmbeddingRequest, createEmbeddingRequest.Model, traceId, cancellationToken);
                response.Model = createEmbeddingRequest.Model;
                // Unlike the text path, which wraps its response in ObjectResult, this returns
                // OkObjectResult, setting status 200 explicitly.
                return new OkObjectResult(response);
            }
            catch (Exception ex)
            {                
                // Every exception here, including InvalidDataException, goes to the shared
                // handler.
                return ExceptionHelper.Handle(ex, HttpContext, traceId, _log);                
            }
        }

        /// <summary>
        /// Embeddings endpoint that is not implemented and always returns status code 501.
        /// </summary>
        /// <param name="embeddingsRequest">The embeddings request.</param>
        /// <param name="xLlamaStackProviderData">The provider data header.</param>
        /// <response code="501">Not implemented.</response>
        [Route("/v1/llamastack/inference/embeddings")]
        [HttpPost]
        [Consumes("application/json")]
        [ValidateModelState]
        public virtual IActionResult LlamastackInferenceEmbeddingsPost([FromBody] EmbeddingsRequest embeddingsRequest, [FromHeader(Name = "X-LlamaStack-ProviderData")] string xLlamaStackProviderData)
        {
            // The body and header are accepted but ignored; the result is always 501.
            return StatusCode(501);
        }
    }
}
