using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.DTM.Workflow.TimeRangeComputing;

namespace Torritix.DTM.Workflow {
}
