/*
 * Top-level record wrapping one Workflow, which is created on construction so Workflow starts
 * non-null. Workflow is a plain class without its own Equals, so two roots compare equal only when
 * they reference the same Workflow instance.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal record WorkflowRoot
    {
        Workflow _Workflow;

        protected virtual Type EqualityContract => typeof(WorkflowRoot);

        public Workflow Workflow
        {
            get => _Workflow;
            set => _Workflow = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("WorkflowRoot");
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
            builder.Append("Workflow = ");
            // Workflow has no ToString override, so this appends its type name rather than its
            // contents.
            builder.Append(Workflow);
            return true;
        }

        public override int GetHashCode()
        {
            return global::System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + global::System.Collections.Generic.EqualityComparer<Torritix.DTM.Workflow.Models.Workflow>.Default.GetHashCode(_Workflow);
        }

        public virtual bool Equals(WorkflowRoot? other)
        {
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && global::System.Collections.Generic.EqualityComparer<global::Torritix.DTM.Workflow.Models.Workflow>.Default.Equals(_Workflow, other._Workflow));
        }

        protected WorkflowRoot(WorkflowRoot original)
        {
            // A with-copy shares the same Workflow, so changes made to its Telemetry through
            // either root show in both.
            _Workflow = original._Workflow;
        }
        public WorkflowRoot()
        {
            _Workflow = new Workflow();
        }
    }
}
