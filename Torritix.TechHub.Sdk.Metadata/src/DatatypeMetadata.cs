/*
 * Builds and checks the metadata that describes a datatype, and round-trips it through
 * Newtonsoft.Json. The public constructor checks its arguments. It then walks the call stack to
 * find the type implementing IMetadataProvider<T> behind the construction, and records that type's
 * name and assembly. Last, it checks that the assembly embeds a definition resource defining a
 * message with the datatype's name. Deserialization goes through the parameterless constructor and
 * skips all these checks. Plugin id and version start empty; once set, they accept only the same
 * value again.
 */
namespace Torritix.TechHub.Sdk.Metadata
{
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    using Torritix.TechHub.Sdk.Common;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    using Newtonsoft.Json;

    public abstract class DatatypeMetadata<T> : IDatatypeMetadata
    {
        /// <summary>
        /// The private backing fields are serialized under these names because the public plugin
        /// properties are JsonIgnore, so the plugin values still round-trip.
        /// </summary>
        [JsonProperty("PluginId")]
        private Guid _pluginId;

        [JsonProperty("PluginVersion")]
        private string _pluginVersion = string.Empty;

        [JsonConstructor]
        protected DatatypeMetadata()
        {
        }

        public DatatypeMetadata(DatatypeId datatypeId, string name, Version version, CommodityType commodityType, DatatypeState defaultState, string definitionFileName)
        {
            // The default DatatypeId counts as unset and is rejected.
            if (default(DatatypeId) == datatypeId)
            {
                throw new ArgumentException($"The {datatypeId} identifier of the \"{name}\" datatype is invalid.", nameof(datatypeId));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException($"The {datatypeId} datatype name cannot be null, empty or full of whitespaces.", nameof(name));
            }

            if (string.IsNullOrWhiteSpace(definitionFileName))
            {
                throw new ArgumentException($"The {datatypeId} datatype proto file cannot be null, empty, or full of whitespaces.", nameof(definitionFileName));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version), $"Datatype \"{name}\" ({datatypeId}).");
            }

            if (version.Major < 0 || version.Minor < 0 || version.Build < 0 || version.Revision < 0)
            {
                throw new ArgumentException($"The version of the \"{name}\" datatype is invalid: {version} .", nameof(version));
            }

            this.DatatypeId = datatypeId;
            this.Name = name;
            this.Version = version;
            this.CommodityType = EnumValidator.Validate(commodityType);
            this.DefaultState = EnumValidator.Validate(defaultState);

            // StackTrace(1) skips this constructor's own frame, and the search runs from the
            // newest frame outward. The type found, not the metadata subclass, supplies TypeName
            // and the assembly searched for the definition file.
            var callingType = new StackTrace(1).GetCallerImplementingInterface<IMetadataProvider<T>>(3, StackWalkDirection.NewFrameFirst);
            if (callingType == null)
            {
                throw new InvalidOperationException($"No Datatype involved in construction of metadata ({nameof(IMetadataProvider<T>)}<{typeof(T)}>)");
            }

            this.TypeName = callingType.AssemblyQualifiedName;
            this.DefinitionAssemblyFullName = callingType.Assembly.FullName;

            // Manifest resource names carry a prefix, so the match is on the suffix, ignoring
            // case, and the first match wins. For example, "Plugin.Protos.cpu.proto" matches
            // "cpu.proto".
            string resourceName = callingType.Assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(definitionFileName, StringComparison.OrdinalIgnoreCase));

            if (resourceName == null)
            {
                throw new ArgumentException($"The resources for {this.DefinitionAssemblyFullName} does not contain a file named {definitionFileName}", nameof(definitionFileName));
            }

            using (StreamReader reader = new StreamReader(callingType.Assembly.GetManifestResourceStream(resourceName)))
            {
                // A plain text search for "message " plus the name: a Name of Cpu needs "message
                // Cpu" in the resource. DefinitionFileName is assigned only after this passes.
                if (!reader.ReadToEnd().Contains("message " + this.Name))
                {
                    throw new ArgumentException($"The message {this.Name} is not defined in {definitionFileName}", nameof(definitionFileName));
                }

                this.DefinitionFileName = definitionFileName;
            }
        }

        [JsonProperty]
        public DatatypeId DatatypeId { get; private init; }

        [JsonIgnore]
        public Guid PluginId
        {
            get => this._pluginId;
            // Assigning the current value does nothing. An empty id can be replaced once; after
            // that, any different value throws, Guid.Empty included.
            set
            {
                if (this._pluginId != value)
                {
                    if (this._pluginId != Guid.Empty)
                    {
                        throw new ArgumentException($"The property {nameof(this.PluginId)} has already been set");
                    }

                    this._pluginId = value;
                }
            }
        }

        [JsonIgnore]
        public Version PluginVersion
        {
            // The version is stored as a string and parsed again on each read.
            get => new Version(this._pluginVersion);

            set
            {
                // Compares string forms, so setting an equal version again is a no-op; once a
                // non-blank string is stored, any different version throws.
                if (!string.Equals(value.ToString(), this._pluginVersion))
                {
                    if (!string.IsNullOrWhiteSpace(this._pluginVersion))
                    {
                        throw new ArgumentException($"The property {nameof(this.PluginVersion)} has already been set");
                    }

                    this._pluginVersion = value.ToString();
                }
            }
        }

        [JsonProperty]
        public string Name { get; private init; }
        public string Description { get; init; }
        [JsonProperty]
        public Version Version { get; private init; }
        [JsonProperty]
        public CommodityType CommodityType { get; private init; }
        public DatatypeState DefaultState { get; init; }
        [JsonProperty("TypeName")]
        public string TypeName { get; private init; }

        [JsonProperty("DefinitionFileName")]
        public string DefinitionFileName { get; init; }

        [JsonProperty("DefinitionAssemblyFullName")]
        public string DefinitionAssemblyFullName { get; private init; }
    }
}
