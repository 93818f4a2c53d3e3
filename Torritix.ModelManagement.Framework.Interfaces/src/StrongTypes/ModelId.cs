using System;
using Vogen;

namespace Torritix.ModelManagement.Framework.Interfaces.StrongTypes
{
    [ValueObject<Guid>(conversions: Conversions.NewtonsoftJson)]
    public readonly partial struct ModelId
    {
        /// <summary>
        /// Vogen runs this whenever a ModelId is created through From, so Guid.Empty is never a
        /// valid ModelId.
        /// </summary>
        private static Validation Validate(Guid input) =>
            input != Guid.Empty ? Validation.Ok : Validation.Invalid("ModelId cannot be empty");

        /// <summary>Creates a new instance of <see cref="ModelId"/>.</summary>
        /// <remarks>If the input is not a valid, non-empty identifier, throws <see cref="FormatException"/>.</remarks>
        /// <param name="input"></param>
        /// <returns></returns>
        /// <exception cref="FormatException"/>
        public static ModelId Parse(string input)
        {
            // TryParse reports failure instead of throwing, so every rejected input reaches
            // callers as the same FormatException.
            if (!TryParse(input, out ModelId vo))
            {
                throw new FormatException("Invalid format");
            }
            return vo;
        }

        /// <summary>Creates a new instance of <see cref="ModelId"/>.</summary>
        /// <returns></returns>
        public static ModelId New() => From(Guid.NewGuid());
    }
}
