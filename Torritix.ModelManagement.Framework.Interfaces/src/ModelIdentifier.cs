/*
 * Identifies a model by id and interface version only. It can be built directly, from a
 * ModelDescriptor, or from the ModelInterfaceAttribute placed on a model interface type.
 */
using System;
using System.Reflection;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces
{
    /// <summary>
    /// A version of the model descriptor mainly for identifying a model for an API.
    /// </summary>
    public record ModelIdentifier
    {
        [JsonConstructor]
        public ModelIdentifier(ModelId modelId, InterfaceVersion version)
        {
            this.ModelId = modelId;
            this.Version = version;
        }

        /// <summary>
        /// Drops the name and supported kinds, so two descriptors that differ only there yield
        /// equal identifiers.
        /// </summary>
        public ModelIdentifier(ModelDescriptor descriptor)
            : this(descriptor.ModelId, descriptor.Version)
        {
        }

        public ModelId ModelId { get; private init; }

        public InterfaceVersion Version { get; private init; }

        public static ModelIdentifier FromInterface<T>()
            where T : IModelInterface
        {
            return FromInterface(typeof(T));
        }

        /// <summary>
        /// The checks run in order: the type must be an interface, it must be IModelInterface or
        /// extend it, and it must carry ModelInterfaceAttribute. Each failure throws an
        /// ArgumentException naming the type.
        /// </summary>
        public static ModelIdentifier FromInterface(Type t)
        {
            if (!t.IsInterface)
            {
                throw new ArgumentException($"{t.Name} is not an interface");
            }

            if (!typeof(IModelInterface).IsAssignableFrom(t))
            {
                throw new ArgumentException($"{t.Name} is not a model interface");
            }

            var mia = t.GetCustomAttribute<ModelInterfaceAttribute>() ?? throw new ArgumentException("Unable to find ModelInterfaceAttribute on " + t.Name);

            return new ModelIdentifier(mia.ModelId, mia.Version);
        }
    }
}
