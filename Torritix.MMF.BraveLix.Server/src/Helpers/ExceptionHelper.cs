/*
 * Maps an exception to an HTTP problem-details result and logs it with the given trace id. Handle
 * tests the exception's runtime type against two type lists in order, internal-server types first
 * and bad-request types second; matching uses IsAssignableFrom, so subclasses of a listed type
 * match too. Anything that matches neither list also becomes a 500. In every branch the exception
 * message becomes the Detail and the request path becomes the Instance.
 */
using Torritix.ModelManagement.Framework.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Torritix.MMF.BraveLix.Server.Helpers;

public static class ExceptionHelper
{
    #region Exception Data Members
    /// <summary>
    /// Types answered with status 500 and an "error occurred" log line; this list is checked before
    /// BadRequestErrors.
    /// </summary>
    private static readonly List<Type> InternalServerErrors = new List<Type>()
    {
        typeof(InvalidModelInterfaceException),
        typeof(InvalidOutputException),
        typeof(ModelDependencyException),
        typeof(ModelLoadFailureException),
        typeof(ModelNotFoundException),
        typeof(ModelNotInitializedException),
        typeof(MisconfiguredModelException),
        typeof(UnsupportedModelInterfaceException),
    };
    /// <summary>
    /// Types answered with status 400; for example, ArgumentOutOfRangeException derives from
    /// ArgumentException, so it lands here.
    /// </summary>
    private static readonly List<Type> BadRequestErrors = new List<Type>()
    {
        typeof(InvalidInputException),
        typeof(MissingInputException),
        typeof(ArgumentException),
        typeof(ArgumentNullException),
        typeof(NotSupportedException),
    };
    #endregion


    #region Public API Methodes
    public static ObjectResult Handle(this Exception ex, HttpContext context, string? traceId, ILogger _log)
    {
        if (InternalServerErrors.Any(t => t.IsAssignableFrom(ex.GetType())))
        {
            var problemDetails = new ProblemDetails
            {
                Status = StatusCodes.Status500InternalServerError,
                Title = "Internal Server Error",
                Detail = ex.Message,
                Instance = context.Request.Path
            };
            _log.LogError(ex, $"TraceId: {traceId} - An error occurred: {ex.Message}", Array.Empty<object>());
            return new ObjectResult(problemDetails) { StatusCode = problemDetails.Status };
        }
        if (BadRequestErrors.Any(t => t.IsAssignableFrom(ex.GetType())))
        {
            var problemDetails = new ProblemDetails
            {
                Status = StatusCodes.Status400BadRequest,
                Title = "Bad Request",
                Detail = ex.Message,
                Instance = context.Request.Path
            };
            _log.LogError(ex, $"TraceId: {traceId} - An user error occurred: {ex.Message} - please check request input.", Array.Empty<object>());
            return new ObjectResult(problemDetails) { StatusCode = problemDetails.Status };
        }
        else
        {
            // Fallback for types in neither list, such as InvalidOperationException: still a 500,
            // but logged as an unknown error so it can be told apart from the listed types.
            var problemDetails = new ProblemDetails
            {
                Status = StatusCodes.Status500InternalServerError,
                Title = "Internal Server Error",
                Detail = ex.Message,
                Instance = context.Request.Path
            };
            _log.LogError(ex, $"TraceId: {traceId} - An unknown error occurred: {ex.Message}", Array.Empty<object>());
            return new ObjectResult(problemDetails) { StatusCode = problemDetails.Status };
        }
    }

    #endregion
}
