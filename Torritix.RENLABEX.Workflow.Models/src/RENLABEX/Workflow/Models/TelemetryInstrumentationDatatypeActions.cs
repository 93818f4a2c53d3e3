/*
 * Groups the collect and retrieve settings that the instrumentation datatype table stores as the
 * value for each key. Equality and hashing go through the default comparer of each nested record
 * type, so two groups compare equal when both nested records compare equal field by field.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal record TelemetryInstrumentationDatatypeActions
    {
        TelemetryInstrumentationDatatypeCollectAction _Collect;
        TelemetryInstrumentationDatatypeRetrieveAction _Retrieve;

        /// <summary>
        /// Equals compares this first and GetHashCode starts from it, so a derived record
        /// overriding it stays unequal to this type.
        /// </summary>
        protected virtual Type EqualityContract => typeof(TelemetryInstrumentationDatatypeActions);

        public TelemetryInstrumentationDatatypeCollectAction Collect
        {
            get => _Collect;
            set => _Collect = value;
        }
        public TelemetryInstrumentationDatatypeRetrieveAction Retrieve
        {
            get => _Retrieve;
            set => _Retrieve = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryInstrumentationDatatypeActions");
            builder.Append(" { ");
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        protected virtual bool PrintMembers(System.Text.StringBuilder builder)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Collect = ");
            // A nested record prints through its own ToString, giving nested braces; a null action
            // appends nothing.
            builder.Append(Collect);
            builder.Append(", Retrieve = ");
            builder.Append(Retrieve);
            return true;
        }

        public override int GetHashCode()
        {
            return ((global::System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Models.TelemetryInstrumentationDatatypeCollectAction>.Default.GetHashCode(_Collect)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Models.TelemetryInstrumentationDatatypeRetrieveAction>.Default.GetHashCode(_Retrieve));
        }

        public virtual bool Equals(TelemetryInstrumentationDatatypeActions? other)
        {
            // Null Collect and Retrieve on both sides compare equal, so two freshly constructed
            // groups are equal.
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.TelemetryInstrumentationDatatypeCollectAction>.Default.Equals(_Collect, other._Collect) && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.TelemetryInstrumentationDatatypeRetrieveAction>.Default.Equals(_Retrieve, other._Retrieve));
        }

        protected TelemetryInstrumentationDatatypeActions(TelemetryInstrumentationDatatypeActions original)
        {
            // A with-copy points at the same Collect and Retrieve records; they stay shared until
            // one side assigns a new record.
            _Collect = original._Collect;
            _Retrieve = original._Retrieve;
        }
        /// <summary>
        /// Leaves both actions null, so callers must assign them before reading any of their
        /// members.
        /// </summary>
        public TelemetryInstrumentationDatatypeActions()
        {
        }
    }
}
