using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities
{
    /// <summary>
    /// This class implements a basic observer for Alert items.
    /// </summary>
    public class EmptyAlertObserver : IObserver<IAlertDatatypeItem>
    {
        private readonly string _ownerName;
        private readonly DatatypeId _datatypeId;
        private readonly IDtpLog _log;

		/// <summary>
		/// Constructor.
		/// </summary>
        public EmptyAlertObserver(string ownerName, DatatypeId datatypeId, IDtpLog log)
        {
            // Arguments are stored unchecked. A null log is tolerated because OnNext writes only
            // through a null-conditional call.
            _ownerName = ownerName;
            _datatypeId = datatypeId;
            _log = log;
        }

        /// <summary>
        /// Method used when there are no more items.
        /// </summary>
        public void OnCompleted()
        {
        }

        /// <summary>
        /// Used when there is an unrecoverable error.
        /// </summary>
        public void OnError(Exception error)
        {
        }

        /// <summary>
        /// Outputs to the log whenever an item is read.
        /// </summary>
        public void OnNext(IAlertDatatypeItem value)
        {
            // This only logs the item and keeps nothing. A null value still throws, since
            // Timestamp is read without a check.
            _log?.Debug($"{_ownerName} subscriber received default alert for {_datatypeId} at {value.Timestamp}");
        }
    }
}
