namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The keys and values under HKEY_LOCAL_MACHINE, by their path below the hive.
    /// </summary>
    public interface IRegistryLocalMachine : IRegistryWrapper
    {
    }
}
