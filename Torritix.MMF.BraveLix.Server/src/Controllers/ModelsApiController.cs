using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.MMF.BraveLix.Server.Attributes;
using Torritix.MMF.BraveLix.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Microsoft.Extensions.Logging;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Microsoft.Extensions.Configuration;

using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using BadRequestFormatter = Torritix.MMF.BraveLix.Server.Formatters.BadRequestFormatter;

namespace Torritix.MMF.BraveLix.Server.Controllers
{
    [ApiController]
    [Produces("application/json")]
    public class ModelsApiController : ControllerBase
    {
        private readonly ILogger<ModelsApiController> _log;


        /// <summary>
        /// Supplies the capability-to-model-names map that both model endpoints read.
        /// </summary>
        private readonly IModelRouteCore modelRouteCore;

        public ModelsApiController(IModelRouteCore modelRouteCore, ILogger<ModelsApiController> log)
        {
            _log = log;
            this.modelRouteCore = modelRouteCore;
        }

        /// <summary>
        /// List all models.
        /// </summary>
        /// <remarks>List models using the OpenAI API.</remarks>
        /// <response code="200">A list of models.</response>
        /// <response code="400">Bad Request.</response>
        /// <response code="401">Unauthorized.</response>
        /// <response code="403">Forbidden.</response>
        /// <response code="404">Not Found.</response>
        /// <response code="409">Conflict.</response>
        /// <response code="413">Payload Too Large.</response>
        /// <response code="415">Unsupported Media Type.</response>
        /// <response code="422">Unprocessable Entity.</response>
        /// <response code="500">Internal Server.</response>
        /// <response code="0">Unexpected error.</response>
        [HttpGet]
        [Route("/v1/openai/models")]
        [ValidateModelState]
        public virtual async Task<ListModelsResponse> ListModelsAsync(CancellationToken ct)
        {
            // The trace id prefixes every log line so entries from one request can be correlated.
            string traceId = Request.GetTraceId();
            _log.LogInformation("TraceId: {TraceId} - Listing available models.", traceId);

            // The token is passed through so a cancelled request stops the lookup.
            var availableModels = await modelRouteCore
                .GetAvailableModelsAsync(ct);

            // Each capability maps to its model names; flattening then grouping by name gives one
            // entry per model with all its capabilities joined by commas. For example, {"chat":
            // ["a", "b"], "embed": ["a"]} yields "a" with "chat,embed" and "b" with "chat".
            // Grouping is case-sensitive, so "A" and "a" become separate entries.
            return new ListModelsResponse
            {
                Object = ListModelsResponse.ObjectEnum.List,
                Data = availableModels
                    .SelectMany(kvp => kvp.Value.Select(modelName => new { ModelName = modelName, Capability = kvp.Key }))
                    .GroupBy(x => x.ModelName)
                    .Select(group => new ModelObject
                    {
                        Object = ModelObject.ObjectEnum.Model,
                        Id = group.Key,
                        Created = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                        OwnedBy = "Torritix",
                        Capability = string.Join(",", group.Select(x => x.Capability))
                    }).ToList()
            };
        }

        /// <summary>
        /// llama_stack_models_get
        /// </summary>
        /// <param name="identifier">Identifier for the model</param>
        /// <param name="xLlamaStackProviderData">JSON-encoded provider data which will be made available to the adapter servicing the API</param>
        /// <response code="501">Not Implemented.</response>
        [HttpGet]
        [Route("/v1/llamastack/models/get")]
        [ValidateModelState]
        public virtual IActionResult LlamastackModelsGet([Required][FromQuery(Name="identifier")]string identifier, [FromHeader(Name="X-LlamaStack-ProviderData")]string xLlamaStackProviderData)
        {
            // Placeholder route that always answers 501 regardless of the identifier or header.
            return StatusCode(501);
        }

        /// <summary>
        /// llama_stack_models_list
        /// </summary>
        /// <param name="xLlamaStackProviderData">JSON-encoded provider data which will be made available to the adapter servicing the API</param>
        /// <response code="501">Not Implemented.</response>
        [HttpGet]
        [Route("/v1/llamastack/models/list")]
        [ValidateModelState]
        public virtual IActionResult LlamastackModelsListGet([FromHeader(Name="X-LlamaStack-ProviderData")]string xLlamaStackProviderData)
        {
            // Placeholder route that always answers 501.
            return StatusCode(501);
        }

        /// <summary>
        /// llama_stack_routes_list
        /// </summary>
        /// <param name="xLlamaStackProviderData">JSON-encoded provider data which will be made available to the adapter servicing the API</param>
        /// <response code="501">Not Implemented.</response>
        [HttpGet]
        [Route("/v1/llamastack/routes/list")]
        [ValidateModelState]
        public virtual IActionResult LlamastackRoutesListGet([FromHeader(Name="X-LlamaStack-ProviderData")]string xLlamaStackProviderData)
        {
            // Placeholder route that always answers 501.
            return StatusCode(501);
        }

        /// <summary>
        /// Get model.
        /// </summary>
        /// <remarks>Describes a model instance.</remarks>
        /// <param name="model">The ID of the model to use for this request.</param>
        /// <response code="200">OK</response>
        /// <response code="400">Bad Request.</response>
        /// <response code="401">Unauthorized.</response>
        /// <response code="403">Forbidden.</response>
        /// <response code="404">Not Found.</response>
        /// <response code="409">Conflict.</response>
        /// <response code="413">Payload Too Large.</response>
        /// <response code="415">Unsupported Media Type.</response>
        /// <response code="422">Unprocessable Entity.</response>
        /// <response code="500">Internal Server.</response>
        /// <response code="0">Unexpected error.</response>
        [HttpGet]
        [Route("/v1/openai/models/{model}")]
        [ValidateModelState]
        public virtual async Task<IActionResult> GetModelAsync([Required] [FromRoute(Name = "model")] string model, CancellationToken ct = default)
        {
            string traceId = Request.GetTraceId();
            _log.LogInformation("TraceId: {TraceId} - Retrieving model: {Model}.", traceId, model);

            // Trimming runs before the emptiness check so that a name of only spaces is rejected
            // as empty rather than by the pattern check.
            model = model.Trim();
            if (string.IsNullOrWhiteSpace(model))
            {
                // Logged as an error but the caller only receives 400.
                _log.LogError("TraceId: {TraceId} - Error while getting model information.", traceId);
                return BadRequest(new BadRequestFormatter.BadRequestError("Model name was null or empty.", "", ""));
            }

            // Only letters, digits, hyphen, underscore and dot are accepted, so slashes, spaces
            // and colons inside the name yield 400 before the route core is queried.
            var modelNamePattern = @"^[a-zA-Z0-9\-_.]+$";
            // A new compiled Regex is built on every request.
            Regex regex = new Regex(modelNamePattern, RegexOptions.Compiled);
            if (!regex.IsMatch(model))
            {
                return BadRequest(new BadRequestFormatter.BadRequestError("The model name is not valid.", "", ""));
            }

            var availableModels = await modelRouteCore
                .GetAvailableModelsAsync(ct);

            // Entries here are not grouped, so each one carries exactly one capability.
            var response = new ListModelsResponse
            {
                Object = ListModelsResponse.ObjectEnum.List,
                Data = availableModels
                    .SelectMany(kvp => kvp.Value.Select(modelName => new ModelObject
                    {
                        Object = ModelObject.ObjectEnum.Model,
                        Id = modelName,
                        Created = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                        OwnedBy = "Torritix",
                        Capability = kvp.Key
                    }))
                    .ToList()
            };

            // Matching ignores case, so "MyModel" finds "mymodel"; the returned Id keeps the
            // casing reported by the route core.
            if (!response.Data.Any(m => string.Equals(m.Id, model, StringComparison.OrdinalIgnoreCase) == true))
            {
                // The trimmed name is echoed, not the raw route value.
                var message = $"Model {model} does not exist.";
                return NotFound(new BadRequestFormatter.NotFoundError(message, string.Empty, "model_not_found"));
            }

            // A model listed under several capabilities appears once per capability here, so the
            // first matching entry wins and only its single capability is returned, unlike the
            // joined list from the list endpoint.
            var result = response.Data.Where(m => string.Equals(m.Id, model, StringComparison.OrdinalIgnoreCase) == true)
                .FirstOrDefault();
            return Ok(result);
        }
    }
}
