namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The outcome of applying updates, one result a package.
    /// </summary>
    public class ExtendedUpdatesApplyResult
    {
        public List<ExtensibleUpdateComponentApplyResult> UpdateComponentApplyResultList { get; set; } = new List<ExtensibleUpdateComponentApplyResult>();

        /// <summary>
        /// Why packages could not be applied, one reason a package.
        /// </summary>
        public List<string> NotApplicableInfo { get; set; } = new List<string>();
    }
}
