/*
 * Base class for IBiosAttribute implementations: the constructor stores name, display name,
 * modifier, read-only flag and help text once, and subclasses supply the attribute type, value
 * type, current and default values and validation.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

public abstract class BaseAttribute : IBiosAttribute
{
    public string Name { get; private set; }
    public string AttributeModifier { get; private set; }
    public string DisplayName { get; private set; }
    public bool ReadOnly { get; private set; }
    public string HelpText { get; private set; }
    public abstract AttributeType Type { get; }
    public abstract Type ValueType { get; }
    public abstract object CurrentValue { get; set; }
    public abstract object DefaultValue { get; protected set; }
    public abstract bool Validate(object value);

    protected BaseAttribute(string name, string displayName, string attributeModifier, bool readOnly,
        string helpText, object defaultValue)
    {
        Name = name;
        DisplayName = displayName;
        AttributeModifier = attributeModifier;
        ReadOnly = readOnly;
        HelpText = helpText;
        // This runs the subclass's DefaultValue setter before the subclass constructor body, so
        // that setter cannot rely on state the body sets.
        DefaultValue = defaultValue;
    }

    public override string ToString()
    {
        return string.Format("Attribute:\n\tName: {0}\n\tDisplay Name: {1}\n\tCurrent Value: {2}\n\tDefault Value: {3}",
            Name, DisplayName, CurrentValue, DefaultValue);
    }
}
