/*
 * Extends the shared duration and lookback settings with a nullable retrieval option and a
 * string-keyed table of per-datatype actions. Equality, hashing, printing and copying each run the
 * base step first and then add these two fields. A new instance starts with an empty Datatypes
 * table and no retrieval option.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal record TelemetryInstrumentation : TelemetryInstrumentationAndAnalyticsCommon
    {
        TelemetryInstrumentationRetrievalOption? _WorkflowRetrievalOption;
        TelemetryInstrumentationDatatypes _Datatypes;

        /// <summary>
        /// Overriding the contract makes the base Equals reject a plain common-settings instance or
        /// another derived record, even when every shared field matches.
        /// </summary>
        protected override Type EqualityContract => typeof(TelemetryInstrumentation);

        public TelemetryInstrumentationRetrievalOption? WorkflowRetrievalOption
        {
            get => _WorkflowRetrievalOption;
            set => _WorkflowRetrievalOption = value;
        }
        public TelemetryInstrumentationDatatypes Datatypes
        {
            get => _Datatypes;
            set => _Datatypes = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryInstrumentation");
            builder.Append(" { ");
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        protected override bool PrintMembers(System.Text.StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append("WorkflowRetrievalOption = ");
            builder.Append(WorkflowRetrievalOption.ToString());
            builder.Append(", Datatypes = ");
            builder.Append(Datatypes);
            return true;
        }

        public override int GetHashCode()
        {
            // Chains on the base hash as (base * -1521134295 + option hash) * -1521134295 + table
            // hash. An unset option contributes 0, and the table hashes by reference rather than
            // by its entries.
            return (base.GetHashCode() * -1521134295 + global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.TelemetryInstrumentationRetrievalOption?>.Default.GetHashCode(_WorkflowRetrievalOption)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Models.TelemetryInstrumentationDatatypes>.Default.GetHashCode(_Datatypes);
        }

        public virtual bool Equals(TelemetryInstrumentation? other)
        {
            // base.Equals returns false for a null other or a different contract, so the
            // short-circuit never reads fields of a null other. The Datatypes tables match only
            // when both records hold the same instance.
            return (object)this == other || (base.Equals(other) && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.TelemetryInstrumentationRetrievalOption?>.Default.Equals(_WorkflowRetrievalOption, other._WorkflowRetrievalOption) && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.TelemetryInstrumentationDatatypes>.Default.Equals(_Datatypes, other._Datatypes));
        }

        /// <summary>
        /// The copy shares the same Datatypes dictionary, so entries added through a with-copy also
        /// appear in the original.
        /// </summary>
        protected TelemetryInstrumentation(TelemetryInstrumentation original) : base(original)
        {
            _WorkflowRetrievalOption = original._WorkflowRetrievalOption;
            _Datatypes = original._Datatypes;
        }
        public TelemetryInstrumentation()
        {
            _Datatypes = new TelemetryInstrumentationDatatypes();
        }
    }
}
