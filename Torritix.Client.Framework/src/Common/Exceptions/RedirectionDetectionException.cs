namespace Torritix.Client.Framework.Common.Exceptions
{
    /// <summary>
    /// A path that leads through a link or junction to somewhere else.
    /// </summary>
    public class RedirectionDetectionException : Exception
    {
        public RedirectionDetectionException(string message) : base(message)
        {
        }
    }
}
