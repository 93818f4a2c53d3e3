/*
 * Exposes metadata of type T; being covariant, it can also be used as a provider of a base type.
 */
namespace Torritix.TechHub.Sdk.Metadata
{
    public interface IMetadataProvider<out T>
    {
        T Metadata { get; }
    }
}
