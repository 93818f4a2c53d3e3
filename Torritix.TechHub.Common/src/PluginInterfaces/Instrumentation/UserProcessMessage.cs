/*
 * Holds an optional name and message, both null until assigned.
 */
namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation
{
    public class UserProcessMessage
    {
        public string? Name;

        public string? Message;
    }
}
