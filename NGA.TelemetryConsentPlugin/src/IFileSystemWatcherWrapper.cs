/*
 * Abstracts a file system watcher's change, create, delete and rename events and its path, filter,
 * recursion and enable settings, so callers depend on an interface rather than a concrete watcher.
 */
using Torritix.Client.Framework.Common;

namespace NGA.TelemetryConsentPlugin
{
    public interface IFileSystemWatcherWrapper : IDisposable
    {
        event FileSystemEventHandler Changed;
        event FileSystemEventHandler Created;
        event FileSystemEventHandler Deleted;
        event RenamedEventHandler Renamed;
        string Path { get; set; }
        bool EnableRaisingEvents { get; set; }
        NotifyFilters NotifyFilter { get; set; }
        bool IncludeSubdirectories { get; set; }
    }
}
