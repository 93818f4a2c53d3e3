using System;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces
{
    /// <summary>
    /// Represents a non-supported value in a constraint.
    /// </summary>
    public class NotSupportedValue : IConstraintValue
    {
        /// <summary>
        /// Gets a value indicating that this value is not supported.
        /// </summary>
        [JsonIgnore]
        public bool IsSupported { get => false; }

        /// <summary>
        /// Gets the value's Type.
        /// </summary>
        [JsonIgnore]
        public Type? Type { get => null; }

        /// <summary>
        /// The only serialized member; IsSupported and Type are fixed and ignored by JSON.
        /// </summary>
        public PluginId PluginId { get; }

        /// <summary>
        /// Private so code outside uses Create, while Newtonsoft can still rebuild instances from
        /// the serialized PluginId.
        /// </summary>
        [JsonConstructor]
        private NotSupportedValue(PluginId pluginId)
        {
            this.PluginId = pluginId;
        }

        /// <summary>
        /// Gets the underlying value.
        /// </summary>
        /// <returns>throws <see cref="InvalidOperationException"/> since there isn't a value.</returns>
        public object GetValue()
        {
            // Both GetValue overloads always throw, so callers must check IsSupported before
            // reading a value.
            throw new InvalidOperationException("No value in NotSupportedValue");
        }

        /// <summary>
        /// Gets the underling value as <see cref="TValue"/>
        /// </summary>
        /// <typeparam name="TValue">See <see cref="GetValue()"/>.</typeparam>
        /// <returns>See <see cref="GetValue()"/>.</returns>
        public TValue GetValue<TValue>()
        {
            throw new InvalidOperationException("No value in NotSupportedValue");
        }

        /// <summary>
        /// Creates an instance of <see cref="NotSupportedValue"/> from <see cref="PluginId"/>.
        /// </summary>
        /// <param name="id">The <see cref="PluginId"/>.</param>
        /// <returns>New <see cref="NotSupportedValue"/>.</returns>
        public static NotSupportedValue Create(PluginId id)
        {
            return new NotSupportedValue(id);
        }
    }
}
