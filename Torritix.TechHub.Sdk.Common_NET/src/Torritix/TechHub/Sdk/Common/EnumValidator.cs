using System;

namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// Helps validate enum values against C# usage of values that are undefined for an enum (wherein, which case,
    /// we may have to stop execute or throw alert as an error 
    /// </summary>
    public static class EnumValidator
    {
        /// <summary>
        /// Returns true if the value is defined for the specified enum type
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsValid<TEnum>(this TEnum value) where TEnum : struct, Enum
        {
            // Enum.IsDefined matches only declared members, so for a [Flags] enum a combination
            // such as A|B that has no member of its own is reported as undefined.
            return Enum.IsDefined(value);
        }

        /// <summary>
        /// Returns the input <paramref name="value"/> if it is defined for <typeparamref name="TEnum"/>
        /// and throws an exception otherwise
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown if <paramref name="value"/> is invalid for <typeparamref name="TEnum"/></exception>
        public static TEnum Validate<TEnum>(TEnum value) where TEnum : struct, Enum
        {
            if (!IsValid(value))
            {
                // The message uses the enum's simple type name and the value's ToString, which for
                // an undefined value is its underlying number.
                throw new ArgumentException($"{typeof(TEnum).Name} does not contain {value}");
            }

            return value;
        }
    }
}
