using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Formatters.BadRequestFormatter
{
    /// <summary>
    /// Reference Link For BadRequestError: https://platform.openai.com/docs/guides/error-codes and https://learn.microsoft.com/en-us/azure/ai-services/openai/build-your-application/openai/reference
    /// (File: inference.json, Check for link under error section: BadRequest and NotFoundError Model)
    /// </summary>
    public record OpenAIRequestError
    {
        [JsonProperty("message")] public string Message { get; set; } = string.Empty;

        /// <summary>
        /// Neither error record sets Type, so NotFoundError bodies also report
        /// "invalid_request_error" unless a caller assigns it.
        /// </summary>
        [JsonProperty("type")] public string Type { get; set; } = "invalid_request_error";

        [JsonProperty("param")] public string Param { get; set; } = string.Empty;

        [JsonProperty("code")] public string Code { get; set; } = string.Empty;
    }

    /// <summary>
    /// Represents the model for Bad Request error.
    /// </summary>
    public record BadRequestError
    {
        /// <summary>
        /// Used as the default argument below, so it must stay a compile-time constant; the
        /// trailing space is part of the emitted message.
        /// </summary>
        public const string _DefaultValidationError = "One or more validation errors occurred. ";

        /// <summary>
        /// Bad Request Constructor which initializes the Error property and sets among its sub properties.
        /// </summary>
        public BadRequestError()
        {
            Error = new OpenAIRequestError();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BadRequestError"/> class.
        /// </summary>
        /// <remarks>
        /// Parameter value assignment done so that evaluation method of filter can run correctly as expected,
        /// else  difficult to identify which parameter value is missing/ exceeded requirement.
        /// </remarks>
        /// <param name="message">Error message.</param>
        /// <param name="param">Parameter name.</param>
        /// <param name="code">Error code.</param>
        public BadRequestError(string message = _DefaultValidationError, string param = "", string code = "")
            : this()
        {
            // The chained this() has already created Error, so these writes never hit null; an
            // explicit null argument replaces the default instead of falling back to it.
            Error.Message = message;
            Error.Param = param;
            Error.Code = code;
        }

        /// <summary>
        /// Serialized under "error", giving the body shape {"error": {message, type, param, code}}.
        /// </summary>
        [JsonProperty("error")] public OpenAIRequestError Error { get; set; }
    }

    /// <summary>
    /// Represents the model for Not Found error.
    /// </summary>
    public record NotFoundError
    {
        public NotFoundError()
        {
            Error = new OpenAIRequestError();
        }
        
        /// <summary>
        /// Feeds the default argument below, so like BadRequestError's constant it must remain
        /// const.
        /// </summary>
        public const string _DefaultValidationError = "Not Found. ";
        /// <summary>
        /// Initializes a new instance of the <see cref="NotFoundError"/> class.
        /// </summary>
        /// <remarks>
        /// Parameter value assignment done so that evaluation method of filter can run correctly as expected,
        /// else  difficult to identify which parameter value is missing/ exceeded requirement.
        /// </remarks>
        /// <param name="message">Error message.</param>
        /// <param name="param">Parameter name.</param>
        /// <param name="code">Error code.</param>
        public NotFoundError(string message = _DefaultValidationError, string param = "", string code = "")
            : this()
        {
            Error.Message = message;
            Error.Param = param;
            Error.Code = code;
        }

        [JsonProperty("error")] public OpenAIRequestError Error { get; set; }
    }
 
}
