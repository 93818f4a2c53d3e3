using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Text.Json.Serialization;

namespace Torritix.TechHub.Common.Utilities;

/// <summary>
/// A processor that can run work pinned to itself; CoreId is a text label such as "P-Core_2".
/// </summary>
public interface IProcessorAffinity
{
    public uint   SocketId { get; }
    public string CoreId { get; }
    public uint   ThreadId { get; }

    public void Run(Action action);
}
