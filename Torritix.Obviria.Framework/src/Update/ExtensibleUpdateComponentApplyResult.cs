namespace Torritix.Obviria.Update
{
    /// <summary>
    /// The outcome of applying one package.
    /// </summary>
    public class ExtensibleUpdateComponentApplyResult
    {
        public TorritixUpdatePackageInfo UpdateComponent { get; set; }

        public ExtensibleApplyResultCode Code { get; set; }
    }
}
