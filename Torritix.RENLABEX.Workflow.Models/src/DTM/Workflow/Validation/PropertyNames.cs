using System.Linq.Expressions;

namespace Torritix.DTM.Workflow.Validation;

/// <summary>
/// The names of the members that the expressions select, e.g. x => x.Collect gives "Collect".
/// </summary>
internal static class PropertyNames
{
    public static IEnumerable<string> Get<T>(params Expression<Func<T, object?>>[] expressions)
    {
        foreach (var expression in expressions)
        {
            var body = expression.Body is UnaryExpression { NodeType: ExpressionType.Convert } unary ? unary.Operand : expression.Body;
            yield return body is MemberExpression member ? member.Member.Name : body.ToString();
        }
    }
}
