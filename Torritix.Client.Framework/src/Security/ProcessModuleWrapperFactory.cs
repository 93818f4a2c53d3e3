using System.Diagnostics;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Reads the modules of a process for a <see cref="ProcessWrapper"/>.
    /// </summary>
    public class ProcessModuleWrapperFactory
    {
        /// <summary>
        /// The full path of the process's main module.
        /// </summary>
        public virtual string GetMainModuleFileName(Process process) => process.MainModule?.FileName;
    }
}
