/*
 * Holds fixed error-message texts as compile-time string constants, so callers share one wording
 * for oversized requests, empty message arrays or contents, and invalid or missing images.
 */
namespace Torritix.MMF.BraveLix.Server.Models
{
    public static class Constant
    {
        public const string RequestTooLargeMessage = "Request too large for model. Consider reducing your input tokens in order to run successfully.";
        public const string RequestWithEmptyArrayMessage = "Request was sent with empty message array";
        public const string RequestWithEmptyContentMessage = "Request was sent with empty content in messages field.";
        public const string InvalidImageFileMessage = "Invalid image file.";
        public const string ImageFieldRequiredMesssage = "The image field is required.";
    }
}
