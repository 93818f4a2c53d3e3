/*
 * Holds three inheritable lookback values, relative, from and span, as an abstract record. Each is
 * a PolymorphicValue over an inheritable kind type and a TimeSpan? or DateTimeOffset?. It roots
 * the equality chain for derived records: Equals checks identity, null and EqualityContract before
 * comparing fields. Derived types call its Equals, GetHashCode, PrintMembers and copy constructor
 * before their own fields, and all three values start unset.
 */
using Torritix.DTM.Workflow.Polymorfic;

namespace Torritix.DTM.Workflow.Models
{
    internal abstract record TelemetryLookbackInheritableCommon
    {
        PolymorphicValue<TelemetryLookbackRelativeInheritableKind, TimeSpan?>? _LookbackRelative;
        PolymorphicValue<TelemetryLookbackFromInheritableKind, DateTimeOffset?>? _LookbackFrom;
        PolymorphicValue<TelemetryLookbackSpanInheritableKind, TimeSpan?>? _LookbackSpan;

        /// <summary>
        /// Derived records override this with their own type. Equals compares it before any field,
        /// so two record types sharing this base are never equal.
        /// </summary>
        protected virtual Type EqualityContract => typeof(TelemetryLookbackInheritableCommon);

        public Polymorfic.PolymorphicValue<TelemetryLookbackRelativeInheritableKind, TimeSpan?>? LookbackRelative
        {
            get => _LookbackRelative;
            set => _LookbackRelative = value;
        }
        public Polymorfic.PolymorphicValue<TelemetryLookbackFromInheritableKind, DateTimeOffset?>? LookbackFrom
        {
            get => _LookbackFrom;
            set => _LookbackFrom = value;
        }
        public Polymorfic.PolymorphicValue<TelemetryLookbackSpanInheritableKind, TimeSpan?>? LookbackSpan
        {
            get => _LookbackSpan;
            set => _LookbackSpan = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryLookbackInheritableCommon");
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
            // Throws InsufficientExecutionStackException when the stack is nearly exhausted, so
            // deeply nested printing fails with that exception instead of overflowing. Derived
            // PrintMembers reach this through their base call.
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("LookbackRelative = ");
            // Appending a null object adds nothing, so an unset lookback prints as
            // "LookbackRelative = " with no value.
            builder.Append(LookbackRelative);
            builder.Append(", LookbackFrom = ");
            builder.Append(LookbackFrom);
            builder.Append(", LookbackSpan = ");
            builder.Append(LookbackSpan);
            // Returning true makes ToString add the space before '}' and makes derived
            // PrintMembers add ", " before their own members.
            return true;
        }

        public override int GetHashCode()
        {
            // Folds fields as h = h * -1521134295 + fieldHash, starting from the contract hash.
            // Each unset field adds 0, so a fresh instance hashes to the contract hash multiplied
            // three times.
            return (((global::System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackRelativeInheritableKind, global::System.TimeSpan?>?>.Default.GetHashCode(_LookbackRelative)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackFromInheritableKind, global::System.DateTimeOffset?>?>.Default.GetHashCode(_LookbackFrom)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackSpanInheritableKind, global::System.TimeSpan?>?>.Default.GetHashCode(_LookbackSpan));
        }

        public virtual bool Equals(TelemetryLookbackInheritableCommon? other)
        {
            // Identical references return true. Otherwise other must be non-null with the same
            // contract, and all three lookback values must match by their default comparers.
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackRelativeInheritableKind, global::System.TimeSpan?>?>.Default.Equals(_LookbackRelative, other._LookbackRelative) && global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackFromInheritableKind, global::System.DateTimeOffset?>?>.Default.Equals(_LookbackFrom, other._LookbackFrom) && global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Polymorfic.PolymorphicValue<Torritix.DTM.Workflow.Models.TelemetryLookbackSpanInheritableKind, global::System.TimeSpan?>?>.Default.Equals(_LookbackSpan, other._LookbackSpan));
        }

        protected TelemetryLookbackInheritableCommon(TelemetryLookbackInheritableCommon original)
        {
            // Copies each field as it is; a with-copy holds the same values and the same
            // references for any reference-typed field.
            _LookbackRelative = original._LookbackRelative;
            _LookbackFrom = original._LookbackFrom;
            _LookbackSpan = original._LookbackSpan;
        }
        /// <summary>
        /// Being protected on an abstract record, this is reached only through derived
        /// constructors, which leave all three lookbacks unset.
        /// </summary>
        protected TelemetryLookbackInheritableCommon()
        {
        }
    }
}
