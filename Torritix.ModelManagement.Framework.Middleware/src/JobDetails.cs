/*
 * Describes a job: its id, temperature, model, interface version, version resolution behaviour and
 * optional constraints. Public construction either mints a new id or parses a supplied trace id,
 * while JSON deserialization restores all values as stored.
 */
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware
{
    public record JobDetails
    {
        public JobId Id { get; }

        public JobTemperature Temperature { get; }

        public ModelId ModelId { get; }

        public InterfaceVersion Version { get; }

        public VersionResolutionBehavior VersionResolutionBehavior { get; }

        public ConstraintSpec? Constraints { get; }

        /// <summary>
        /// Used by Newtonsoft.Json so a deserialized record keeps its stored Id instead of getting
        /// a fresh one.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        private JobDetails(JobId id, JobTemperature temperature,
            ModelId modelId, InterfaceVersion version, 
            VersionResolutionBehavior versionResolutionBehavior, ConstraintSpec? constraints)
        {
            Id = id;
            Temperature = temperature;
            ModelId = modelId;
            Version = version;
            VersionResolutionBehavior = versionResolutionBehavior;
            Constraints = constraints;
        }     

        public JobDetails(JobTemperature temperature,
                          ModelId modelId,
                          InterfaceVersion version,
                          VersionResolutionBehavior versionResolutionBehavior, 
                          ConstraintSpec? constraints,
                          string? traceId = null)
        : this(traceId is null ? JobId.FromNewGuid() : JobId.Parse(traceId),
               temperature, 
               modelId,
               version, 
               versionResolutionBehavior, constraints)
        { }

        /// <summary>
        /// Skips the first character of the 36-character GUID text and keeps the next 14, e.g.
        /// "0123abcd-4567-89ef-..." gives "123abcd-4567-8".
        /// </summary>
        public string ShortId => Id.Value.ToString().Substring(1, 14);
    }
}
