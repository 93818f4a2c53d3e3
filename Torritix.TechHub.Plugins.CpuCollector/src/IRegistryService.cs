/*
 * Abstracts reading a typed value from a registry key given by full name.
 */
namespace Torritix.TechHub.Plugins;

public interface IRegistryService {
    public TResult? GetValue<TResult>(string strKey, string name);
}
