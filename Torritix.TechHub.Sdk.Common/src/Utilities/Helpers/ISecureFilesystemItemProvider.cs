using System.Collections.Generic;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    /// <summary>
    /// Interface for defining secure filesystem items which are programmatically
    /// accessed by the filesystem.  At runtime enforcement of this interface is
    /// paramount for normal operation of the filesystem.
    /// </summary>
    public interface ISecureFilesystemItemProvider
    {
        /// <summary>
        /// Defines the obvious.  See the filesystem documentation for what is and is not appropriate content
        /// </summary>
        public IEnumerable<SecureFilesystemItem> SecureFilesystemItems { get; set; }
    }
}
