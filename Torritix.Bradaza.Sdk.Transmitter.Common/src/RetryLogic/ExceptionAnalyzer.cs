using System;
using System.Text.RegularExpressions;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic
{
    /// <summary>
    /// Keeps tokens out of exceptions that are logged or handed back: a SAS signature or a bearer
    /// token in the message is blanked.
    /// </summary>
    public static class ExceptionAnalyzer
    {
        private static readonly Regex Secret = new Regex(@"((?:sig|sv|se|sp)=)[^&\s]+|(Bearer\s+)\S+", RegexOptions.IgnoreCase);

        public static Exception HideSensitiveData(Exception ex)
        {
            if (ex == null || !Secret.IsMatch(ex.ToString()))
            {
                return ex;
            }
            return new Exception(Secret.Replace(ex.Message, "$1$2***"));
        }
    }
}
