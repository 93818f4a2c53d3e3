/*
 * Holds the duration and lookback settings shared by instrumentation records: a duration, a
 * relative lookback, an absolute start point and a lookback span. The relative and span values are
 * PolymorphicValue over a kind type and TimeSpan?. As an abstract record it roots the equality
 * chain: it checks identity, null and EqualityContract, then compares its four fields. Derived
 * records call its Equals, GetHashCode, PrintMembers and copy constructor before handling their
 * own fields.
 */
using Torritix.DTM.Workflow.Polymorfic;

namespace Torritix.DTM.Workflow.Models
{
    internal abstract record TelemetryInstrumentationAndAnalyticsCommon
    {
        TimeSpan? _WorkflowDuration;
        PolymorphicValue<TelemetryLookbackRelativeKind, TimeSpan?>? _WorkflowLookbackRelative;
        DateTimeOffset? _WorkflowLookbackFrom;
        PolymorphicValue<TelemetryLookbackSpanKind, TimeSpan?>? _WorkflowLookbackSpan;

        /// <summary>
        /// Derived records override this with their own type. Equals compares it first, so
        /// instances of different record types never compare equal, and GetHashCode starts from its
        /// hash.
        /// </summary>
        protected virtual Type EqualityContract => typeof(TelemetryInstrumentationAndAnalyticsCommon);

        public TimeSpan? WorkflowDuration
        {
            get => _WorkflowDuration;
            set => _WorkflowDuration = value;
        }
        public PolymorphicValue<TelemetryLookbackRelativeKind, TimeSpan?>? WorkflowLookbackRelative
        {
            get => _WorkflowLookbackRelative;
            set => _WorkflowLookbackRelative = value;
        }
        public DateTimeOffset? WorkflowLookbackFrom
        {
            get => _WorkflowLookbackFrom;
            set => _WorkflowLookbackFrom = value;
        }
        public PolymorphicValue<TelemetryLookbackSpanKind, TimeSpan?>? WorkflowLookbackSpan
        {
            get => _WorkflowLookbackSpan;
            set => _WorkflowLookbackSpan = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryInstrumentationAndAnalyticsCommon");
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
            // Throws InsufficientExecutionStackException when the stack is close to exhausted, so
            // deeply nested printing fails with that exception instead of overflowing. Derived
            // PrintMembers reach this check through their base call.
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("WorkflowDuration = ");
            // Nullable<TimeSpan>.ToString returns an empty string when unset, so an unset duration
            // prints as "WorkflowDuration = " with nothing after it.
            builder.Append(WorkflowDuration.ToString());
            builder.Append(", WorkflowLookbackRelative = ");
            // StringBuilder.Append of a null object adds nothing, so an unset lookback value is
            // left blank.
            builder.Append(WorkflowLookbackRelative);
            builder.Append(", WorkflowLookbackFrom = ");
            builder.Append(WorkflowLookbackFrom.ToString());
            builder.Append(", WorkflowLookbackSpan = ");
            builder.Append(WorkflowLookbackSpan);
            // Returning true tells ToString to add the space before '}' and tells derived
            // PrintMembers to add ", " before their own members.
            return true;
        }

        public override int GetHashCode()
        {
            // Starts from the contract's hash and folds each field in declaration order as h = h *
            // -1521134295 + fieldHash. Every unset field contributes 0, so for a fresh instance
            // the result is the contract hash multiplied four times by -1521134295.
            return ((((global::System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + global::System.Collections.Generic.EqualityComparer<global::System.TimeSpan?>.Default.GetHashCode(_WorkflowDuration)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackRelativeKind, global::System.TimeSpan?>?>.Default.GetHashCode(_WorkflowLookbackRelative)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<global::System.DateTimeOffset?>.Default.GetHashCode(_WorkflowLookbackFrom)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackSpanKind, global::System.TimeSpan?>?>.Default.GetHashCode(_WorkflowLookbackSpan));
        }

        public virtual bool Equals(TelemetryInstrumentationAndAnalyticsCommon? other)
        {
            // Identical references return true at once. Otherwise other must be non-null, have the
            // same contract, and match on every field by its type's default comparer.
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && global::System.Collections.Generic.EqualityComparer<global::System.TimeSpan?>.Default.Equals(_WorkflowDuration, other._WorkflowDuration) && global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackRelativeKind, global::System.TimeSpan?>?>.Default.Equals(_WorkflowLookbackRelative, other._WorkflowLookbackRelative) && global::System.Collections.Generic.EqualityComparer<global::System.DateTimeOffset?>.Default.Equals(_WorkflowLookbackFrom, other._WorkflowLookbackFrom) && global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackSpanKind, global::System.TimeSpan?>?>.Default.Equals(_WorkflowLookbackSpan, other._WorkflowLookbackSpan));
        }

        /// <summary>
        /// Copies each field as it is, so a with-copy starts with the same values and the same
        /// references for any reference-typed field.
        /// </summary>
        protected TelemetryInstrumentationAndAnalyticsCommon(TelemetryInstrumentationAndAnalyticsCommon original)
        {
            _WorkflowDuration = original._WorkflowDuration;
            _WorkflowLookbackRelative = original._WorkflowLookbackRelative;
            _WorkflowLookbackFrom = original._WorkflowLookbackFrom;
            _WorkflowLookbackSpan = original._WorkflowLookbackSpan;
        }
        protected TelemetryInstrumentationAndAnalyticsCommon() : base()
        {
        }
    }
}
