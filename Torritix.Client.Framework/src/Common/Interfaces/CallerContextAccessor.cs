namespace Torritix.Client.Framework.Common.Interfaces
{
    /// <summary>
    /// The caller of a published interface as the agent sees it: with no remote clients here, every
    /// call comes from the agent's own process.
    /// </summary>
    public class CallerContextAccessor : IAsyncDataAccessor<ICallerContext>
    {
        private readonly Guid _agentId;

        public CallerContextAccessor(Guid agentId)
        {
            _agentId = agentId;
        }

        public ICallerContext Get() => CallerContext.Local(_agentId);
    }
}
