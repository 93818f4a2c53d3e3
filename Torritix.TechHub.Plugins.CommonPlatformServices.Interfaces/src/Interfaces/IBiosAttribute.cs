using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// The numeric order of the members is their value, starting at Enum = 0; inserting a member
    /// shifts every later one.
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Discrete value attribute from a list of possible values.
        /// </summary>
        Enum = 0,
        /// <summary>
        /// String attribute.
        /// </summary>
        String,
        /// <summary>
        /// Read Write System Password.
        /// </summary>
        Password,
        /// <summary>
        /// Integer attribute.
        /// </summary>
        Integer,
        /// <summary>
        /// Reserved attribute.
        /// </summary>
        BootConfigSetting,
        /// <summary>
        /// Gets a sequence of configurable items.
        /// </summary>
        Collection,
        /// <summary>
        /// Gets a sequence of configurable items.
        /// </summary>
        ConfigSet,
        /// <summary>
        /// UndefinedType,
        /// </summary>
        None,
    }
    /// <summary>
    /// Interface for BiosAttribute.
    /// </summary>
    public interface IBiosAttribute
    {
        /// <summary>
        /// Gets the Attribute Type.See <see cref="AttributeType"/>.
        /// </summary>
        AttributeType Type { get; }

        /// <summary>
        /// Gets the Name of the Attribute.
        /// </summary>
        /// <returns>
        /// The Name of Attribute.
        /// </returns>
        string Name { get; }

        /// <summary>
        /// The Attribute Modifier.
        /// Examples A:A09D8A, Q, P.
        /// </summary>
        string AttributeModifier { get;  }

        /// <summary>
        /// The Attribute Display Name.
        /// </summary>

        string DisplayName { get; }

        /// <summary>
        /// Indicates if the attribut is read only.
        /// </summary>
        public bool ReadOnly { get; }

        /// <summary>
        /// The Attribute help text.
        /// </summary>
        string HelpText { get; }

        /// <summary>
        /// The Value Type. 
        /// </summary>
        Type ValueType { get; }
        /// <summary>
        /// Gets or Sets the Current Value of Attribute.
        /// </summary>
        object CurrentValue { get; set; }
        /// <summary>
        /// Gets the Default Value of Attribute.
        /// </summary>
        object DefaultValue { get; }

        /// <summary>
        /// Validates the given value
        /// </summary>
        /// <param name="value">Value to Validate</param>
        /// <returns>
        /// <see langword="true"/> if Validation Passed; otherwise <see langword="false"/>
        /// </returns>
        bool Validate(object value);

    }
}
