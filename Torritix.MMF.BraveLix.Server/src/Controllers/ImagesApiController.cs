/*
 * Accepts one uploaded image as multipart form data and returns an upscaled result from a model
 * caller built in the constructor with the upscaling converters. The request is rejected early
 * when the file is missing or empty or a given model name is unsupported. Otherwise the image is
 * written to a file through the helper, validated for content and size, converted into the
 * request's ImageCC, and run through the caller. A finally block deletes the file path on every
 * exit from the try, including validation rejections and exceptions.
 */
using Torritix.MMF.BraveLix.Server.Attributes;
using Torritix.MMF.BraveLix.Server.Converters;
using BadRequestFormatter = Torritix.MMF.BraveLix.Server.Formatters.BadRequestFormatter;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.MMF.BraveLix.Server.Services;
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;

namespace Torritix.MMF.BraveLix.Server.Controllers
{
    /// <summary>
    /// Represents the API controller for handling image-related operations.
    /// </summary>
    [ApiController]
    [Produces("application/json")]
    public class ImagesApiController : ControllerBase
    {
        private readonly ILogger<ImagesApiController> _log;
        private readonly IFileService _fileService;
        private readonly IModelCaller<CreateImageVariationRequest, ImagesResponse> _imageUpscale;
        private readonly IFilesValidator _fileValidator;
        private readonly IImageProcessingHelper _imageProcessingHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesApiController"/> class.
        /// </summary>
        /// <param name="mcf">The model caller factory.</param>
        /// <param name="fileValidator">The file validator.</param>
        /// <param name="log">The logger instance.</param>
        public ImagesApiController(IModelCallerFactory mcf, IFilesValidator fileValidator, IImageProcessingHelper imageProcessingHelper, IFileService fileService, ILogger<ImagesApiController> log)
        {
            // These three are required; the file service and logger are not checked, which is why
            // the finally block tests the file service for null.
            ArgumentNullException.ThrowIfNull(mcf);
            ArgumentNullException.ThrowIfNull(fileValidator);
            ArgumentNullException.ThrowIfNull(imageProcessingHelper);
            _fileService = fileService;
            _fileValidator = fileValidator;
            _imageProcessingHelper = imageProcessingHelper;
            _imageUpscale = mcf.CreateModelCaller<IImageUpscaling, ImageUpscalingInput, ImageUpscalingOutput, CreateImageVariationRequest, ImagesResponse>(
               OpenAIImageUpscalingConverter.InputConverter, OpenAIImageUpscalingConverter.OutputConverter);
            _log = log;
        }

        /// <summary>
        /// Creates an upscaled image using the Real-ESRGAN algorithm.
        /// </summary>
        /// <param name="image">The image file to be upscaled.</param>
        /// <param name="model">The name of the model to be used for upscaling.</param>
        /// <param name="n">The number of upscaled images to generate (optional, range: 1-10).</param>
        /// <param name="responseFormat">The format of the response (optional).</param>
        /// <param name="size">The size of the upscaled images (optional).</param>
        /// <param name="user">The name of the user making the request (optional).</param>
        /// <returns>An <see cref="IActionResult"/> representing the result of the upscaling operation.</returns>
        [Route("/v1/openai/images/variations")]
        [HttpPost]
        [Consumes("multipart/form-data")]
        [ValidateModelState]
        [ProducesResponseType(typeof(BadRequestFormatter.BadRequestError), 500)]
        [RequestSizeLimit(104857600L)]
        [RequestFormLimits(MultipartBodyLengthLimit = 104857600L)]
        public async Task<IActionResult> CreateRealEsrganImageAsync([Required] IFormFile image, [FromForm] string model, [FromForm(Name = "n")][Range(1, 10)] int? n, [FromForm(Name = "response_format")] string? responseFormat, [FromForm(Name = "size")] string? size, [FromForm(Name = "user")] string? user, CancellationToken cancellationToken = default)
        {
            var traceId = Request.GetTraceId();
            // An empty or missing upload is refused before any file is written.
            if (image is null || image.Length == 0)
            {
                // The doubled braces leave a literal "{traceId}" placeholder in the message, which
                // the logger fills from the argument that follows.
                _log.LogError($"TraceId: {{traceId}} - Invalid image file provided.", traceId);
                return BadRequest(new BadRequestFormatter.BadRequestError("Invalid image file.", "image", ""));
            }
            // A blank model skips the support check entirely, so the caller runs with an empty
            // name.
            if(!string.IsNullOrWhiteSpace(model))
            {
                if (!await _imageUpscale.IsModelNameSupportedAsync(model ?? string.Empty, cancellationToken))
                {
                    _log.LogError($"TraceId: {{traceId}} - Invalid model name", traceId);
                    return BadRequest(new BadRequestFormatter.BadRequestError("Invalid model name", "model", ""));
                }
            }
            
            // The path starts empty so the finally block has a value to pass even if file creation
            // throws.
            string filePath = string.Empty;
            try
            {
                // The file is written before validation, so a request that fails validation still
                // reaches the deletion in finally.
                filePath = await _imageProcessingHelper.CreateImageFileAsync(image, cancellationToken);                

                var resultContent = _fileValidator.ValidateFileContent(image, "CreateRealEsrganImageAsync");
                // ValidationResult.Success is null, so this comparison works like the null checks
                // in the embeddings controller.
                if (resultContent != ValidationResult.Success)
                {
                    _log.LogError($"TraceId: {{traceId}} - File content validation failed: {{error}}.", traceId, resultContent?.ErrorMessage);
                    return BadRequest(new BadRequestFormatter.BadRequestError(resultContent?.ErrorMessage ?? string.Empty, "image", ""));
                }

                if (image is not null && image.Length > 0)
                {
                    // The size check runs only after the content check has passed.
                    var result = _fileValidator.ValidateFileSizeSquare(image, "CreateRealEsrganImageAsync");
                    if (result != ValidationResult.Success)
                    {
                        _log.LogError($"TraceId: {{traceId}} - File size validation failed: {{error}}.", traceId, result?.ErrorMessage);
                        return BadRequest(new BadRequestFormatter.BadRequestError(result?.ErrorMessage ?? string.Empty, "image", ""));
                    }
                }
                // Only the model name and the converted image go into the request.
                var req = new CreateImageVariationRequest()
                {
                    ModelName = model ?? string.Empty,
                    ImageCC = await _imageProcessingHelper.CreateCCImageAsync(image, cancellationToken)
                };


                var response = await _imageUpscale.RunAsync(req, model, traceId, cancellationToken);
                return Ok(response);
            }
            catch (Exception ex)
            {
                // Exceptions from file creation, conversion and the model run all end up here.
                return ExceptionHelper.Handle(ex, HttpContext, traceId, _log);
            }
            finally
            {
                // This runs after every return inside the try, so the written file is removed
                // whatever the outcome.
                if (_fileService is not null)
                {
                    await _fileService.DeleteFileAsync(filePath);
                }
            }
        }
    }
}
