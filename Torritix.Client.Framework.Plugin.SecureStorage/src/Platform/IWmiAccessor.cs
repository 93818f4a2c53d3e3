/*
 * Contract for getting a WMI explorer for a namespace and class on the local machine.
 */
namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform
{
    internal interface IWmiAccessor
    {
        IWmiExplorer GetLocalMachineWmiExplorer(string wmiNamespace, string wmiClassName);
    }
}
