namespace Torritix.Client.Framework.Common.Interfaces
{
    /// <summary>
    /// Who calls a published interface: the calling client, its agent id, Windows session and process.
    /// </summary>
    public interface ICallerContext
    {
        string ClientName { get; }

        Guid AgentId { get; }

        int? SessionId { get; }

        int ProcessId { get; }
    }
}
