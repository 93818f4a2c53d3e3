namespace Torritix.UnifiedAgent.SubAgentControl.Common
{
    /// <summary>
    /// A request that the sub-agent of the registration stops.
    /// </summary>
    public class StopEventArgs : EventArgs
    {
        public Guid RegistrationId { get; set; }
    }
}
