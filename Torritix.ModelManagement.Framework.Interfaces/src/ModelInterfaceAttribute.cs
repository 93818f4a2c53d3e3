/*
 * Tags a model interface with its id and version, which are parsed from strings when the attribute
 * is constructed. A parse failure therefore shows up when reflection reads the attribute.
 */
using System;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Interfaces
{
    [AttributeUsage(AttributeTargets.Interface,
        AllowMultiple = false,
        Inherited = false)]
    public class ModelInterfaceAttribute : Attribute
    {
        public ModelId ModelId { get; private init; }

        public InterfaceVersion Version { get; private init; }

        public ModelInterfaceAttribute(string id, string version)
        {
            this.ModelId = ModelId.Parse(id);
            this.Version = InterfaceVersion.Parse(version);
        }
    }
}
