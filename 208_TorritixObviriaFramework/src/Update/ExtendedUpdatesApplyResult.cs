namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The outcome of applying updates, one result a package.
    /// </summary>
    public class ExtendedUpdatesApplyResult
    {
        public List<ExtensibleUpdateComponentApplyResult> UpdateComponentApplyResultList { get; set; } = new List<ExtensibleUpdateComponentApplyResult>();
    }
}
