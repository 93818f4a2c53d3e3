using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Common.Utilities;

/// <summary>
/// Builds dotted paths such as "settings.Network.Proxy" from the caller's argument text and an
/// optional member expression.
/// </summary>
public static class PropertyPath
{
    // A simple property path (property name to property name to etc.)
    public static string Of<TRoot>(
        TRoot instance,
        [CallerArgumentExpression(nameof(instance))] string? instanceName = null)
    {
        // The compiler fills instanceName with the argument text, e.g. Of(cfg.Proxy) gives
        // "cfg.Proxy".
        return InternalOf(instance, null, instanceName);
    }

    // A simple property path return with a "parent", "parent.child", etc path
    public static string Of<TRoot>(
        string? parentPropertyPath,
        TRoot instance,
        [CallerArgumentExpression(nameof(instance))] string? instanceName = null)
    {
        return InternalOf(instance, null, instanceName, parentPropertyPath);
    }

    // A guided property path
    public static string Of<TRoot>(
        TRoot instance,
        Expression<Func<TRoot, object?>> expression,
        [CallerArgumentExpression(nameof(instance))] string? instanceName = null)
    {
        return InternalOf(instance, expression, instanceName);
    }

    // A complete guided property path return with a "parent", "parent.child", etc path
    public static string Of<TRoot>(
        string? parentPropertyPath,
        TRoot instance,
       Expression<Func<TRoot, object?>> expression,
        [CallerArgumentExpression(nameof(instance))] string? instanceName = null)
    {
        return InternalOf(instance, expression, instanceName, parentPropertyPath);
    }

    private static string InternalOf<TRoot>(
        TRoot instance, 
        Expression<Func<TRoot, object?>>? expression = null, 
        string? instanceName = null ,
        string? parentPropertyPath = null)
    {
        // A non-blank parent path replaces the captured argument text rather than being prefixed
        // to it.
        if (!string.IsNullOrWhiteSpace(parentPropertyPath))
        {
            instanceName = parentPropertyPath;
        }

        if (expression == null)
        {
            return instanceName ?? string.Empty;
        }
        
        var body = expression.Body;
        // Unwrap boxed value types (e.g., int → object)
        if (body is UnaryExpression { NodeType: ExpressionType.Convert } unary)
        {
            body = unary.Operand;
        }

        // The lambda parameter is not part of the path: Of(cfg, c => c.Port) gives "cfg.Port".
        return $"{instanceName}.{GetPropertyPath(body)}";
    }

    private static string GetPropertyPath(Expression expression)
    {
        // The walk runs from the outermost member inward; the stack reverses it so the root comes
        // first.
        var members = new Stack<string>();
        var current = expression;

        var previousIsLinqSelector = false;
        var firstNode = true;

        while (current != null)
        {
            switch (current)
            {
                case MemberExpression member:
                {
                    var name = member.Member.Name;
                
                    // If this is a member of a Linq Select method append [*], since we don't know which item was selected.
                    // Do it here so that: parent.collection[0].property and parent.collection[0].collection.array[0].property work
                    if (previousIsLinqSelector || (firstNode && IsCollectionType(member.Type)))
                    {
                        // c => c.Items.First().Name gives "Items[*].Name", and c => c.Items gives
                        // "Items[*]" because the final member is a collection. Indexes are
                        // dropped, so c.List[2] also becomes "List[*]".
                        name += "[*]";
                        previousIsLinqSelector = false;
                    }
                    
                    members.Push(name);
                    current = member.Expression;

                    firstNode = false;
                    break;
                }
                case MethodCallExpression methodCall:
                {
                    if (IsIndexerOrLinq(methodCall))
                    {
                        previousIsLinqSelector = true;
                        // Extension methods like First have a null Object, so their source is the
                        // first argument; indexers use Object.
                        current = methodCall.Object 
                                  ?? methodCall.Arguments.FirstOrDefault();

                        firstNode = false;
                    }
                    else
                    {
                        // Any other call, such as ToString(), is rejected.
                        throw new ArgumentException("Expression must be a member access", nameof(expression));
                    }

                    break;
                }
                case BinaryExpression { NodeType: ExpressionType.ArrayIndex } arrayIndex:
                {
                    // Array element access: the index is dropped and the array gets [*].
                    previousIsLinqSelector = true;
                    current = arrayIndex.Left;

                    firstNode = false;
                    break;
                }
                default:
                    // Parameters, constants and all other nodes end the walk.
                    current = null;
                    break;
            }
        }

        return string.Join(".", members);
    }


    private static bool IsCollectionType(Type type)
    {
        // string is IEnumerable<char>, but we don't want it
        if (type == typeof(string))
            return false;

        return typeof(System.Collections.IEnumerable).IsAssignableFrom(type);
    }
    
    private static bool IsIndexerOrLinq(MethodCallExpression expr)
    {
        // Covers common indexer/Linq patterns like [0], .First(), etc.
        var methodName = expr.Method.Name;
        // Matched by method name alone, so any method named First or get_Item qualifies.
        return methodName == "First" ||
               methodName == "FirstOrDefault" ||
               methodName == "ElementAt" ||
               methodName == "get_Item"; 
    }
}
