/*
 * Names a model that something depends on by pairing its model id with an interface version; the
 * second constructor copies both from a ModelDescriptor.
 */
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Interfaces;

public record ModelDependencyIdentifier
{
    public ModelId ModelId { get; private init; }
    public InterfaceVersion Version { get; private init; }

    public ModelDependencyIdentifier(ModelId modelId, InterfaceVersion version)
    {
        ModelId = modelId; Version = version;
    }

    public ModelDependencyIdentifier(ModelDescriptor descriptor) : this(descriptor.ModelId, descriptor.Version) {}
}
