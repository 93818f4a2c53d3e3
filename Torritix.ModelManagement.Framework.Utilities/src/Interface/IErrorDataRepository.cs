/*
 * Stores error records under a plugin key and returns them, optionally only the newest few,
 * clearing what was returned.
 */
using Torritix.ModelManagement.Framework.Utilities.Telemetry;
using System.Collections.Generic;

namespace Torritix.ModelManagement.Framework.Utilities.Interface
{
    public interface IErrorDataRepository
    {
        bool PushErrorData(string pluginKey, ErrorData errorData);
        IEnumerable<ErrorData> GetErrorDataAndFlushAll(string pluginKey = null, int mostRecent = 0);
    }
}
