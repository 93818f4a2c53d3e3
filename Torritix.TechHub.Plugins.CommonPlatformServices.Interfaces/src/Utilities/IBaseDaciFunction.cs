namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines DACI functions.
    /// </summary>
    public interface IBaseDaciFunction
    {
        /// <summary>
        /// Gets Standard interface.
        /// </summary>
        public DaCallStandardInterface StandardInterface { get; }

        /// <summary>
        /// Sets DACI function parameters.
        /// </summary>
        /// <param name="parameters">DACI function parameters.</param>
        public void SetParameters(IBaseDaciParameters parameters);

        /// <summary>
        /// Gets the DACI function result.
        /// </summary>
        /// <param name="standardInterface">Standard interface.</param>
        /// <returns>DACI function result.</returns>
        public IBaseDaciResult GetResult(DaCallStandardInterface standardInterface);

        /// <summary>
        /// Gets a value indicating whether is return buffer Required.
        /// </summary>
        public bool IsReturnBufferRequired { get; }
    }
}
