/*
 * Holds a BIOS attribute whose value is a list of strings, reported as AttributeType.ConfigSet
 * with List<string> as its value type. The constructor stores the starting value directly and
 * passes the default value to BaseAttribute. Later values go through the CurrentValue setter,
 * which checks only the type.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class OrderedListAttribute : BaseAttribute, IBiosAttribute
    {
        private List<string> _currentValue;

        public override object CurrentValue
        {
            get => _currentValue;
            set
            {
                // A null value or any other type fails this test and throws ArgumentException. The
                // list's order, contents and duplicates are not checked.
                if (value is List<string>)
                {
                    // The same list reference is stored, so later changes the caller makes to that
                    // list show through CurrentValue.
                    _currentValue = value as List<string>;
                }
                else
                {
                    throw new ArgumentException("OrderedListAttribute: CurrentValue: Cannot cast object to type List<string>");
                }
            }
        }

        public override object DefaultValue { get; protected set; }

        public override AttributeType Type
        {
            get { return AttributeType.ConfigSet; }
        }

        public override System.Type ValueType
        {
            get => typeof(List<string>);
        }

        public OrderedListAttribute(
            string name,
            string displayName,
            string attributeModifier,
            bool readOnly,
            string helpText,
            List<string> defaultValue,
            List<string> currentValue)
            : base(name, displayName, attributeModifier, readOnly, helpText, defaultValue)
        {
            _currentValue = currentValue;
        }
        public override bool Validate(object value)
        {
            // Validate throws NotSupportedException for every input, so callers need to know the
            // attribute type before calling it.
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            return "Ordered List " + base.ToString();
        }
    }
}
