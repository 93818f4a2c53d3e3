using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Firmware setting that holds a long bounded by int Min and Max; Step is stored and printed,
    /// but neither the setter nor Validate checks it.
    /// </summary>
    public class IntegerAttribute : BaseAttribute, IBiosAttribute
    {
        /// <summary>
        /// Current (actual) value from the BIOS
        /// </summary>
        private long _currentValue;

        public int Min { get; private set; }

        public int Max { get; private set; }

        public int Step { get; private set; }

        public override object CurrentValue
        {
            get => _currentValue;
            set
            {
 
                // Only a boxed long passes; a boxed int such as 5 fails this test and throws, so
                // callers must pass 5L.
                if (value is long)
                {
                    long longValue = Convert.ToInt64(value);
                    // The bounds are inclusive: with Min 0 and Max 10, both 0 and 10 are accepted
                    // and 11 throws.
                    if (longValue > Max)
                    {
                        throw new ArgumentException("IntegerAttribute: CurrentValue: Long value is greater than Max");
                    }

                    if (longValue < Min)
                    {
                        throw new ArgumentException("IntegerAttribute: CurrentValue: Long value is less than Min");
                    }

                    _currentValue = longValue;

                }
                else
                {
                    throw new ArgumentException("IntegerAttribute: CurrentValue: Cannot cast object to type long");
                }
                
            }
        }

        public override object DefaultValue { get; protected set; }

        /// <summary>
        /// The type of this attribute
        /// </summary>
        public override AttributeType Type
        {
            get { return AttributeType.Integer; }
        }

        public override System.Type ValueType
        {
            get => typeof(long);
        }

        /// <summary>
        /// Initialize an integer type attribute
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="displayName">Display name</param>
        /// <param name="attributeModifier">Attribute modifier</param>
        /// <param name="readOnly">Value is read-only?</param>
        /// <param name="helpText">Help Text</param>
        /// <param name="defaultValue">Default Value</param>
        /// <param name="currentValue">Current Value</param>
        /// <param name="min">Minimum value to accept</param>
        /// <param name="max">Maximum value to accept</param>
        /// <param name="step">Valid step between min and max</param>
        public IntegerAttribute(
            string name,
            string displayName,
            string attributeModifier,
            bool readOnly,
            string helpText,
            long defaultValue,
            long currentValue,
            int min,
            int max,
            int step)
            : base(name, displayName, attributeModifier, readOnly, helpText, defaultValue)
        {
            Min             = min;
            Max             = max;
            Step            = step;
            // The current value is assigned directly, so a firmware value outside Min..Max is
            // still kept.
            _currentValue   = currentValue;
        }

        // Is the value given by the caller suitable for this particular attribute instance?
        public override bool Validate(object value)
        {
            int intValue;
            // Parsing goes through the text as Int32, so a long value above int.MaxValue, or text
            // such as "1.0", returns false rather than throwing.
            if (Int32.TryParse(value.ToString(), out intValue))
            {
                if (intValue >= Min && intValue <= Max)
                {
                    return true;
                }
            }
            return false;
        }

        // Useful for diag and was in TestHarness version
        public override string ToString()
        {
            return "Integer " + base.ToString() + $"\n\tMinimum Value: {Min}\n\tMaximum Value: {Max}\n\tStep: {Step}";
        }
    }
}
