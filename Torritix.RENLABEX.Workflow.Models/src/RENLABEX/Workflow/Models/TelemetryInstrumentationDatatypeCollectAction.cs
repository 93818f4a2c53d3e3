/*
 * Describes the collect half of a datatype's actions: a set of on-demand snapshot kinds, a
 * duration, and an optional custom collection interval. The duration is a PolymorphicValue over an
 * inheritable kind and TimeSpan?. Equality and hashing compare the snapshot set by reference, not
 * by content, while the other two fields go through their default comparers. A new instance starts
 * with an empty set and both other fields unset.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal record TelemetryInstrumentationDatatypeCollectAction
    {
        /// <summary>
        /// The HashSet keeps each snapshot kind at most once, so adding a duplicate leaves the set
        /// unchanged.
        /// </summary>
        HashSet<TelemetryInstrumentationCollectOnDemandSnapshotKind> _OnDemandSnapshot;
        Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?>? _Duration;
        TimeSpan? _CustomCollectionInterval;

        protected virtual Type EqualityContract => typeof(TelemetryInstrumentationDatatypeCollectAction);

        public HashSet<TelemetryInstrumentationCollectOnDemandSnapshotKind> OnDemandSnapshot
        {
            get => _OnDemandSnapshot;
            set => _OnDemandSnapshot = value;
        }
        public Polymorfic.PolymorphicValue<TelemetryDurationInheritableKind, TimeSpan?>? Duration
        {
            get => _Duration;
            set => _Duration = value;
        }
        public TimeSpan? CustomCollectionInterval
        {
            get => _CustomCollectionInterval;
            set => _CustomCollectionInterval = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryInstrumentationDatatypeCollectAction");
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
            builder.Append("OnDemandSnapshot = ");
            // HashSet does not override ToString, so this prints the set's type name rather than
            // its elements.
            builder.Append(OnDemandSnapshot);
            builder.Append(", Duration = ");
            builder.Append(Duration);
            builder.Append(", CustomCollectionInterval = ");
            // An unset interval prints as an empty string, since Nullable<TimeSpan>.ToString
            // returns "" when there is no value.
            builder.Append(CustomCollectionInterval.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // The set hashes by reference. Adding or removing kinds leaves this record's hash
            // unchanged, while assigning a different set instance changes it.
            return (((global::System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + global::System.Collections.Generic.EqualityComparer<global::System.Collections.Generic.HashSet<Torritix.DTM.Workflow.Models.TelemetryInstrumentationCollectOnDemandSnapshotKind>>.Default.GetHashCode(_OnDemandSnapshot)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryDurationInheritableKind, global::System.TimeSpan?>?>.Default.GetHashCode(_Duration)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<global::System.TimeSpan?>.Default.GetHashCode(_CustomCollectionInterval));
        }

        public virtual bool Equals(TelemetryInstrumentationDatatypeCollectAction? other)
        {
            // The default comparer for HashSet checks reference identity. Two records built
            // separately with identical snapshot kinds are therefore unequal, and they compare
            // equal only when they share one set instance.
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && global::System.Collections.Generic.EqualityComparer<global::System.Collections.Generic.HashSet<global::Torritix.DTM.Workflow.Models.TelemetryInstrumentationCollectOnDemandSnapshotKind>>.Default.Equals(_OnDemandSnapshot, other._OnDemandSnapshot) && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<global::Torritix.DTM.Workflow.Models.TelemetryDurationInheritableKind, global::System.TimeSpan?>?>.Default.Equals(_Duration, other._Duration) && global::System.Collections.Generic.EqualityComparer<global::System.TimeSpan?>.Default.Equals(_CustomCollectionInterval, other._CustomCollectionInterval));
        }

        protected TelemetryInstrumentationDatatypeCollectAction(TelemetryInstrumentationDatatypeCollectAction original)
        {
            // The copy shares the set instance, so a kind added through a with-copy also appears
            // in the original and the two stay equal.
            _OnDemandSnapshot = original._OnDemandSnapshot;
            _Duration = original._Duration;
            _CustomCollectionInterval = original._CustomCollectionInterval;
        }
        public TelemetryInstrumentationDatatypeCollectAction()
        {
            // Starting with an empty set keeps OnDemandSnapshot non-null, so callers can Add
            // without a null check.
            _OnDemandSnapshot = new HashSet<TelemetryInstrumentationCollectOnDemandSnapshotKind>();
        }
    }
}
