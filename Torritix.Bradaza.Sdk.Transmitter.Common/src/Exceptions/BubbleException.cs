using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions
{
    /// <summary>
    /// Takes an error that an upload passes on instead of throwing, and writes it to the SDK log.
    /// </summary>
    public class BubbleException
    {
        public void SubscribeBubbleException(System.Exception ex, ClientConfiguration configuration)
        {
            SDKLogger.Error($"Upload to {configuration?.AbsoluteUri} failed.", ExceptionAnalyzer.HideSensitiveData(ex), LoggerComponentName.TXSDK);
        }
    }
}
