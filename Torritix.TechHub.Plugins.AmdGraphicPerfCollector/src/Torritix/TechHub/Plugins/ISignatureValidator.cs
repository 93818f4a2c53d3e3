/*
 * Contract for checking the signature of whatever lies at a path.
 */
namespace Torritix.TechHub.Plugins;

public interface ISignatureValidator
{
    void Validate(string path);
}
