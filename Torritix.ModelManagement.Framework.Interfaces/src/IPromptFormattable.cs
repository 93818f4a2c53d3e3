namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Defines a formattable input that can be converted to a specific prompt context type.
/// </summary>
/// <typeparam name="TContext">The type to which the input can be converted.</typeparam>
public interface IPromptFormattable<TContext>
{
    /// <summary>
    /// Converts this instance to the specified prompt context type.
    /// </summary>
    /// <returns>An instance of <typeparamref name="TContext"/> representing the prompt context.</returns>
    TContext Convert();
}
