namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The kinds of log message, from the most to the least severe; a logger writes those up to its
    /// verbosity.
    /// </summary>
    public enum LogMsgType
    {
        Dump,
        Fatal,
        Error,
        Warning,
        Info,
        Verbose,
        Trace,
        Debug,
    }
}
