/*
 * Creates EventLogGetter instances that all log through the IDtpLog passed in at construction.
 */
namespace Torritix.TechHub.Plugins
{
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    internal class EventLogGetterCreator : IEventLogGetterCreator
    {
        private readonly IDtpLog _dtpLog;

        public EventLogGetterCreator(IDtpLog dtpLog) => _dtpLog = dtpLog;

        public EventLogGetter Create() => new EventLogGetter(_dtpLog);
    }
}
