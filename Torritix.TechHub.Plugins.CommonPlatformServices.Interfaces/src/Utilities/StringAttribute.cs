/*
 * Models a BIOS string attribute whose value length must stay within MinLength and MaxLength, both
 * limits inclusive. The CurrentValue setter enforces the limits by throwing ArgumentException,
 * while Validate only reports true or false. ToString adds the length limits to the base
 * description.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class StringAttribute : BaseAttribute, IBiosAttribute
    {
        private string? _currentValue;
        public int MinLength { get; private set; }
        public int MaxLength { get; private set; }

        public override object CurrentValue
        {
            get
            {
                return _currentValue!;
            }
            set
            {
                // A value that is not a string, including null, is rejected. With MinLength 1 and
                // MaxLength 8, the value "abc" is stored, while "" or a nine-character string
                // throws.
                if (value is string)
                {
                    string newValue = (value as string)!;
                    if (newValue.Length > MaxLength)
                        throw new ArgumentException("StringAttribute: CurrentValue: String value has length greater than MaxLength");
                    else if (newValue.Length < MinLength)
                        throw new ArgumentException("StringAttribute: CurrentValue: String value has length less than MinLength");
                    else
                        _currentValue = newValue;
                }
                else
                {
                    throw new ArgumentException("StringAttribute: CurrentValue: Cannot cast object to type string");
                }
            }
        }

        public override object DefaultValue { get; protected set; }
        public override AttributeType Type { get { return AttributeType.String; } }
        public override Type ValueType { get { return typeof(string); } }

        public StringAttribute(string name, string displayName, string attributeModifier, bool readOnly, string helpText, string defaultValue, string currentValue, int minLength, int maxLength) : base(name, displayName, attributeModifier, readOnly, helpText, defaultValue)
        {
            MinLength = minLength;
            MaxLength = maxLength;
            // The field is assigned directly, so the constructor's currentValue skips the length
            // checks the setter applies.
            _currentValue = currentValue;
        }

        public override bool Validate(object value)
        {
            // Any object is measured by the length of its ToString text. For example, the integer
            // 12345 counts as five characters.
            string valueAsString = value.ToString()!;
            if (valueAsString.Length < MinLength) return false;
            if (valueAsString.Length > MaxLength) return false;
            return true;
        }

        public override string ToString()
        {
            return "String " + base.ToString() + String.Format("\n\tMinimum Length: {0}\n\tMaximum Length: {1}", MinLength, MaxLength);
        }
    }
}
