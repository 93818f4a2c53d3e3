/*
 * Describes the retrieve half of a datatype's actions: the three inheritable lookback values from
 * the common base plus a nullable retrieval option. Equality, hashing, printing and copying run
 * the base step first and then handle RetrievalOption.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal record TelemetryInstrumentationDatatypeRetrieveAction : TelemetryLookbackInheritableCommon
    {
        TelemetryInstrumentationRetrievalOptionInheritableKind? _RetrievalOption;

        /// <summary>
        /// Overriding the contract keeps a retrieve action from comparing equal to any other record
        /// derived from the shared lookback base.
        /// </summary>
        protected override Type EqualityContract => typeof(TelemetryInstrumentationDatatypeRetrieveAction);

        public TelemetryInstrumentationRetrievalOptionInheritableKind? RetrievalOption
        {
            get => _RetrievalOption;
            set => _RetrievalOption = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryInstrumentationDatatypeRetrieveAction");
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
            // The base PrintMembers returns true, so ", " always separates its last member from
            // RetrievalOption.
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append("RetrievalOption = ");
            builder.Append(RetrievalOption.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // Computed as base hash * -1521134295 + option hash. An unset option contributes 0,
            // leaving just the base hash times the multiplier.
            return base.GetHashCode() * -1521134295 + global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.TelemetryInstrumentationRetrievalOptionInheritableKind?>.Default.GetHashCode(_RetrievalOption);
        }

        public virtual bool Equals(TelemetryInstrumentationDatatypeRetrieveAction? other)
        {
            // base.Equals rejects a null other first, so other._RetrievalOption is read only when
            // other is non-null.
            return (object)this == other || (base.Equals(other) && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.TelemetryInstrumentationRetrievalOptionInheritableKind?>.Default.Equals(_RetrievalOption, other._RetrievalOption));
        }

        protected TelemetryInstrumentationDatatypeRetrieveAction(TelemetryInstrumentationDatatypeRetrieveAction original) : base(original)
        {
            _RetrievalOption = original._RetrievalOption;
        }
        public TelemetryInstrumentationDatatypeRetrieveAction()
        {
        }
    }
}
