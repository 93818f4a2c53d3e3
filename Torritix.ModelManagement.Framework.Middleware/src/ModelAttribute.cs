/*
 * Tags a class with a model interface type. The generic form fixes that type at compile time and
 * passes it to the non-generic base, and AllowMultiple lets one class declare several interfaces.
 */
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ModelAttribute<TInterface> : ModelAttribute where TInterface : class, IModelInterface
{
    public ModelAttribute() : base(typeof(TInterface))
    { }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ModelAttribute : Attribute
{
    public ModelAttribute(Type @interface)
    {
        Interface = @interface;
    }

    public Type Interface { get; private init; }
}
