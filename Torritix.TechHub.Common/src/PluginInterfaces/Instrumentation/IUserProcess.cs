/*
 * Plugin contract that accepts a named text message through PublishMessage.
 */
using Torritix.Client.Framework.Common;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

public interface IUserProcess : IFrameworkPlugin
{
    void PublishMessage(string name, string message);
}
