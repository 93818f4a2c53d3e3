/*
 * Holds a BIOS password attribute whose value is a string with a length limited by MinLength and
 * MaxLength. It reports AttributeType.Password, with string as its value type. The CurrentValue
 * setter checks the type and the length range and throws ArgumentException when either check
 * fails. Validate tests only the length and returns a bool.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class PasswordAttribute : BaseAttribute, IBiosAttribute
    {
        /// <summary>
        /// Current (actual) value from the BIOS
        /// </summary>
        private string _currentValue;

        public int MinLength { get; private set; }

        public int MaxLength { get; private set; }

        public override object CurrentValue
        {
            get => _currentValue;
            set
            {
                // A null value fails this type test and takes the cast error branch, not a length
                // error.
                if (value is string)
                {
                   
                    string longValue = (string)value;
                    // Both bounds are inclusive. With MinLength 8 and MaxLength 16, a 16-character
                    // string is stored, a 17-character string throws here, and a 7-character
                    // string throws at the next check.
                    if (longValue.Length > MaxLength)
                    {
                        throw new ArgumentException("PasswordAttribute: CurrentValue: String value has length greater than MaxLength");
                    }

                    if (longValue.Length < MinLength)
                    {
                        throw new ArgumentException("PasswordAttribute: CurrentValue: String value has length less than MinLength");
                    }

                    _currentValue = longValue;

                }
                else
                {
                    throw new ArgumentException("PasswordAttribute: CurrentValue: Cannot cast object to type string");
                }
            }
        }

        public override object DefaultValue { get; protected set; }

        /// <summary>
        /// The type of this attribute
        /// </summary>
        public override AttributeType Type
        {
            get { return AttributeType.Password; }
        }

        public override System.Type ValueType
        {
            get => typeof(string);
        }

        /// <summary>
        /// Initialize a password type attribute
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="displayName">Display name</param>
        /// <param name="attributeModifier">Attribute modifier</param>
        /// <param name="readOnly">Value is read-only?</param>
        /// <param name="helpText">Help Text</param>
        /// <param name="defaultValue">Default Value</param>
        /// <param name="currentValue">Current Value</param>
        /// <param name="minLength">Minimum length to accept</param>
        /// <param name="maxLength">Maximum length to accept</param>
        public PasswordAttribute(
            string name,
            string displayName,
            string attributeModifier,
            bool readOnly,
            string helpText,
            string defaultValue,
            string currentValue,
            int minLength,
            int maxLength)
            : base(name, displayName, attributeModifier, readOnly, helpText, defaultValue)
        {
            MinLength       = minLength;
            MaxLength       = maxLength;
            // The constructor writes the field directly, skipping the setter, so the starting
            // value is neither length-checked nor null-checked.
            _currentValue   = currentValue;
        }

        public override bool Validate(object value)
        {
            // Any object is accepted here and judged by the length of its ToString text. A null
            // argument raises NullReferenceException instead of returning false.
            string strValue = value.ToString();
            // The value 123456789 as an int becomes "123456789", which has nine characters and
            // passes when MinLength is 8 and MaxLength is 16.
            if (strValue.Length >= MinLength && strValue.Length <= MaxLength)
            {
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return "Password" + base.ToString() + $"\n\tMinimum Length: {MinLength}\n\tMaximum Length: {MaxLength}";
        }
    }
}
