namespace Torritix.DTM.Workflow {
    /// <summary>
    /// A workflow datatype action under the parent type <typeparamref name="TParentType"/>; the time range
    /// computers of that parent take it.
    /// </summary>
    /// <typeparam name="TParentType">The parent type of the action.</typeparam>
    public interface ITelemetryDatatypeAction<TParentType> : ITelemetryDatatypeAction {
    }
}
