using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Firmware setting whose value must be one of a fixed list of strings; the setter enforces
    /// membership, while the constructor stores the current value without checking it.
    /// </summary>
    public class EnumerationAttribute : BaseAttribute, IBiosAttribute
    {
        private string _currentValue;

        public List<string> PossibleValues { get; private set; }

        public override object CurrentValue
        {
            get => _currentValue;
            set
            {
                // Only a string is accepted, so a null value or any other type always throws
                // rather than being converted.
                if (value is string)
                {
                    // The membership check is exact and case-sensitive, because
                    // List<string>.Contains uses the default string comparer.
                    if (PossibleValues.Contains(value.ToString()))
                    {
                        _currentValue = value.ToString();
                    }
                    else
                    {
                        throw new ArgumentException("EnumerationAttribute: CurrentValue: Value provided is not part of PossibleValues");
                    }
                }
                else
                {
                    throw new ArgumentException("EnumerationAttribute: CurrentValue: Cannot cast object to type string");
                }
            }
        }

        public override object DefaultValue { get; protected set; }

        public override System.Type ValueType
        {
            get => typeof(string);
        }

        public List<string> ValueModifiers { get; private set; }

        public string InstanceName { get; private set; }

        /// <summary>
        /// The type of this attribute
        /// </summary>
        public override AttributeType Type
        {
            get { return AttributeType.Enum; }
        }

        /// <summary>
        /// Initialize an enumeration type attribute
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="displayName">Display name</param>
        /// <param name="attributeModifier">Attribute modifier</param>
        /// <param name="valueModifiers">Value modifiers</param>
        /// <param name="readOnly">Value is read-only?</param>
        /// <param name="helpText">Help Text</param>
        /// <param name="defaultValue">Default Value</param>
        /// <param name="currentValue">Current Value</param>
        /// <param name="possibleValues">Possible Values</param>
        /// <param name="instanceName">Instance name, aka physical implementation name</param>
        public EnumerationAttribute(
            string name,
            string displayName,
            string attributeModifier,
            List<string> valueModifiers,
            bool readOnly,
            string helpText,
            string defaultValue,
            string currentValue,
            List<string> possibleValues,
            string instanceName)
            : base(name, displayName, attributeModifier, readOnly, helpText, defaultValue)
        {
            ValueModifiers  = valueModifiers;
            PossibleValues  = possibleValues;
            // The current value is stored directly, bypassing the setter, so a firmware value that
            // is absent from PossibleValues is still kept.
            _currentValue   = currentValue;
            InstanceName    = instanceName;
        }

        // Is the value given by the caller suitable for this particular attribute instance?
        public override bool Validate(object value)
        {
            // Unlike the setter, this check takes any object and returns false for non-strings
            // instead of throwing.
            return PossibleValues.Contains(value);
        }

        // Useful for diag and was in TestHarness version
        public override string ToString()
        {
            string s = "{";
            // The values are joined with spaces, so a list "A","B" prints as "{ A B }".
            foreach (string possibleValue in PossibleValues)
            {
                s += " " + possibleValue;
            }
            s += " }";
            return "Enumeration " + base.ToString() + $"\n\tPossible Values: {s}";
        }
    }
}
