/*
 * Declares a disposable contract for a component that returns a list of process information
 * records and can be activated and deactivated.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Datatypes;

    /// <summary>
    /// Declare the ProcessInformation Retrieval methods
    /// </summary>
    public interface IProcessInformationRetriever : IDisposable
    {
        public List<ProcessInformation> GetAllProcessInformation();
        public void Activate();
        public void Deactivate();
    }
}
