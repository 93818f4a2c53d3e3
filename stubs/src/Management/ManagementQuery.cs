// Stand-in for the WMI query classes of System.Management (ObjectQuery, SelectQuery, WqlEventQuery), which hold the
// WQL text that the WMI stand-in evaluates (see WqlQuery.cs) in place of the Windows host's WMI.
namespace System.Management
{
    public abstract class ManagementQuery
    {
        public virtual string QueryString { get; set; }
    }

    public class ObjectQuery : ManagementQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    public class SelectQuery : ObjectQuery
    {
        /// <summary>
        /// A query, or the name of the class whose instances are all selected.
        /// </summary>
        public SelectQuery(string queryOrClassName)
            : base(queryOrClassName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)
                ? queryOrClassName
                : "select * from " + queryOrClassName)
        {
        }
    }

    public class WqlEventQuery : ManagementQuery
    {
        private string _queryString;

        public WqlEventQuery()
        {
        }

        public WqlEventQuery(string queryOrEventClassName)
        {
            _queryString = queryOrEventClassName;
        }

        public string EventClassName { get; set; }

        public TimeSpan WithinInterval { get; set; }

        public string Condition { get; set; }

        /// <summary>
        /// The text given, or the query that the event class, interval and condition make.
        /// </summary>
        public override string QueryString
        {
            get
            {
                if (_queryString != null)
                {
                    return _queryString.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)
                        ? _queryString
                        : "select * from " + _queryString;
                }

                var query = "select * from " + EventClassName;
                if (WithinInterval != TimeSpan.Zero)
                {
                    query += " within " + WithinInterval.TotalSeconds.ToString(Globalization.CultureInfo.InvariantCulture);
                }

                return string.IsNullOrEmpty(Condition) ? query : query + " where " + Condition;
            }

            set => _queryString = value;
        }
    }
}
