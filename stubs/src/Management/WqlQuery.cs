// Stand-in for the WQL evaluation that WMI does on the Windows host (System.Management), which this
// machine lacks. It runs the queries that the code sends over the instances of the WMI stand-in's file:
//   SELECT * | prop[, prop…] FROM class [WITHIN seconds] [WHERE condition]
// where a condition joins, with AND, OR, NOT and parentheses, comparisons of a property with a quoted
// string, a number, TRUE, FALSE or NULL (=, <>, !=, LIKE with % and _, IS [NOT] NULL), and
// "prop ISA 'class'" for an embedded object of that class. Values compare as their text, ignoring case,
// as WMI converts a literal to the property's type. Anything else is an invalid query, as in WMI.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal sealed class WqlQuery
    {
        private readonly List<string> _tokens;
        private int _position;

        private WqlQuery(string text)
        {
            _tokens = Tokenize(text);
        }

        internal string ClassName { get; private set; }

        /// <summary>
        /// The properties named after SELECT, or null for *.
        /// </summary>
        internal IReadOnlyList<string> SelectedProperties { get; private set; }

        private Func<ManagementBaseObject, bool> Condition { get; set; } = _ => true;

        internal bool Matches(ManagementBaseObject obj) => Condition(obj);

        internal static WqlQuery Parse(string text)
        {
            var query = new WqlQuery(text ?? string.Empty);
            query.ParseSelect();
            return query;
        }

        private static ManagementException Invalid() => new(ManagementStatus.InvalidQuery, "Invalid query ");

        private string Peek => _position < _tokens.Count ? _tokens[_position] : null;

        private string Next() => _position < _tokens.Count ? _tokens[_position++] : throw Invalid();

        private bool Accept(string keyword)
        {
            if (string.Equals(Peek, keyword, StringComparison.OrdinalIgnoreCase))
            {
                _position++;
                return true;
            }

            return false;
        }

        private void Expect(string keyword)
        {
            if (!Accept(keyword))
            {
                throw Invalid();
            }
        }

        private static bool IsName(string token) => token != null && (char.IsLetter(token[0]) || token[0] == '_');

        private string Name()
        {
            var token = Next();
            return IsName(token) ? token : throw Invalid();
        }

        private void ParseSelect()
        {
            Expect("SELECT");
            if (!Accept("*"))
            {
                var names = new List<string> { Name() };
                while (Accept(","))
                {
                    names.Add(Name());
                }

                SelectedProperties = names;
            }

            Expect("FROM");
            ClassName = Name();
            if (Accept("WITHIN"))
            {
                Next();
            }

            if (Accept("WHERE"))
            {
                Condition = ParseOr();
            }

            if (Peek != null)
            {
                throw Invalid();
            }
        }

        private Func<ManagementBaseObject, bool> ParseOr()
        {
            var left = ParseAnd();
            while (Accept("OR"))
            {
                var l = left;
                var r = ParseAnd();
                left = obj => l(obj) || r(obj);
            }

            return left;
        }

        private Func<ManagementBaseObject, bool> ParseAnd()
        {
            var left = ParseNot();
            while (Accept("AND"))
            {
                var l = left;
                var r = ParseNot();
                left = obj => l(obj) && r(obj);
            }

            return left;
        }

        private Func<ManagementBaseObject, bool> ParseNot()
        {
            if (Accept("NOT"))
            {
                var inner = ParseNot();
                return obj => !inner(obj);
            }

            if (Accept("("))
            {
                var inner = ParseOr();
                Expect(")");
                return inner;
            }

            return ParseComparison();
        }

        private Func<ManagementBaseObject, bool> ParseComparison()
        {
            var property = Name();
            if (Accept("IS"))
            {
                var negate = Accept("NOT");
                Expect("NULL");
                return obj => (Value(obj, property) == null) != negate;
            }

            var op = Next().ToUpperInvariant();
            var literal = Literal();
            switch (op)
            {
                case "=":
                    return obj => Same(Value(obj, property), literal);
                case "<>":
                case "!=":
                    return obj => Value(obj, property) != null && literal != null && !Same(Value(obj, property), literal);
                case "LIKE":
                    var pattern = LikePattern(literal ?? throw Invalid());
                    return obj => Value(obj, property) is { } value && pattern.IsMatch(Text(value));
                case "ISA":
                    return obj => Value(obj, property) is ManagementBaseObject embedded
                        && string.Equals(embedded.ClassPath.ClassName, literal, StringComparison.OrdinalIgnoreCase);
                default:
                    throw Invalid();
            }
        }

        /// <summary>
        /// The literal's text; null for NULL.
        /// </summary>
        private string Literal()
        {
            var token = Next();
            if (token[0] == '\'' || token[0] == '"')
            {
                return token[1..];
            }

            if (token.Equals("NULL", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (token.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || token.Equals("FALSE", StringComparison.OrdinalIgnoreCase)
                || char.IsDigit(token[0]) || token[0] == '-')
            {
                return token;
            }

            throw Invalid();
        }

        private static object Value(ManagementBaseObject obj, string property) =>
            obj.Properties.Find(property)?.Value;

        private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        private static bool Same(object value, string literal) =>
            value != null && literal != null && string.Equals(Text(value), literal, StringComparison.OrdinalIgnoreCase);

        private static Regex LikePattern(string like)
        {
            var pattern = new StringBuilder("^");
            for (var i = 0; i < like.Length; i++)
            {
                var c = like[i];
                if (c == '%')
                {
                    pattern.Append(".*");
                }
                else if (c == '_')
                {
                    pattern.Append('.');
                }
                else if (c == '[' && like.IndexOf(']', i) is var end and > 0)
                {
                    pattern.Append('[').Append(like[(i + 1)..end].Replace("^", @"\^")).Append(']');
                    i = end;
                }
                else
                {
                    pattern.Append(Regex.Escape(c.ToString()));
                }
            }

            return new Regex(pattern.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// Names, numbers, operators, and strings (kept with their opening quote, escapes resolved).
        /// </summary>
        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    var value = new StringBuilder().Append(c);
                    i++;
                    while (i < text.Length && text[i] != c)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            i++;
                        }

                        value.Append(text[i++]);
                    }

                    if (i++ >= text.Length)
                    {
                        throw Invalid();
                    }

                    tokens.Add(value.ToString());
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    var start = i++;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                    {
                        i++;
                    }

                    tokens.Add(text[start..i]);
                }
                else if ((c == '<' || c == '!') && i + 1 < text.Length && (text[i + 1] == '>' || text[i + 1] == '='))
                {
                    tokens.Add(text.Substring(i, 2));
                    i += 2;
                }
                else if ("=*,()".IndexOf(c) >= 0)
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else
                {
                    throw Invalid();
                }
            }

            return tokens;
        }
    }
}
