/*
 * Wraps the string-keyed table of transmission schedules in a record, and the table is created
 * empty on construction. Equality and hashing treat the table as a reference: two transmissions
 * are equal only when they hold the same table instance, whatever its contents.
 */
using System.Collections.Generic;

namespace Torritix.DTM.Workflow.Models
{
    internal record TelemetryTransmission
    {
        TelemetryTransmissionSchedules _Schedules;

        protected virtual Type EqualityContract => typeof(TelemetryTransmission);

        public TelemetryTransmissionSchedules Schedules
        {
            get => _Schedules;
            set => _Schedules = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("TelemetryTransmission");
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
            builder.Append("Schedules = ");
            // The schedules table defines no ToString of its own, so this prints the dictionary's
            // type name rather than its entries.
            builder.Append(Schedules);
            return true;
        }

        public override int GetHashCode()
        {
            return global::System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Models.TelemetryTransmissionSchedules>.Default.GetHashCode(_Schedules);
        }

        public virtual bool Equals(TelemetryTransmission? other)
        {
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.TelemetryTransmissionSchedules>.Default.Equals(_Schedules, other._Schedules));
        }

        protected TelemetryTransmission(TelemetryTransmission original)
        {
            // A with-copy shares the table, so schedules added through either record appear in
            // both.
            _Schedules = original._Schedules;
        }
        public TelemetryTransmission()
        {
            // Starting with an empty table keeps Schedules non-null for callers that add entries.
            _Schedules = new TelemetryTransmissionSchedules();
        }
    }
}
