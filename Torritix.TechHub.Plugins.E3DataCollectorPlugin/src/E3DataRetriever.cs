/*
 * Builds a filtered E3 energy CSV for one collection window and reports it as an
 * EnergyEstimationEngineData message. Each call builds a new E3DataGenerator on the fixed working
 * folder, passing the retriever's log and cancellation token, and maps the generator's path, size
 * and line count into the message.
 */
using System;
using System.Threading;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using System.IO;

namespace Torritix.TechHub.Plugins
{
    internal class E3DataRetriever : DebugExProperty, IE3DataRetriever
    {
        private readonly IDtpLog _log;
        private readonly CancellationToken _token;
        /// <summary>
        /// The trailing separator matters: E3DataGenerator creates the folder from
        /// FileInfo.Directory, which would otherwise resolve to the platform folder.
        /// </summary>
        private readonly string _workingFolder = Path.Combine(KnownFolders.TorritixTechHubPlatform, @"E3Data\");

        public E3DataRetriever(IDtpLog log, CancellationToken token) : base(log)
        {
            _log = log;
            _token = token;
        }

        /// <summary>
        /// Returns null when powercfg fails to start or no record falls in the window.
        /// </summary>
        public EnergyEstimationEngineData GenerateE3DataFile(DateTime collectionStartTime, DateTime collectionEndTime, string serviceTag)
        {
            E3DataGenerator.ProcessResult result = new E3DataGenerator(new E3DataGenerator.ProcessorConfig(serviceTag, _workingFolder, collectionStartTime, collectionEndTime), _log, _token).Process();
            if (result == null)
            {
                return null;
            }

            // Timestamp.FromDateTime rejects non-UTC values, hence the ToUniversalTime calls.
            return new EnergyEstimationEngineData()
            {
                StartTime= Timestamp.FromDateTime(collectionStartTime.ToUniversalTime()),
                EndTime= Timestamp.FromDateTime(collectionEndTime.ToUniversalTime()),
                FileIdentifier = result.FilePath,
                FileSizeInKB = result.FileSizeInKB,
                DataLineCount = result.DataLineCount
            };
        }
    }
}
