using System.Runtime.InteropServices;

namespace MbnApi
{
    /// <summary>
    /// The mobile broadband interface manager of Windows, the COM class that WWANUtility also creates by this class id.
    /// </summary>
    [ComImport]
    [Guid("BDFEE05B-4418-11DD-90ED-001C257CCFF1")]
    public class MbnInterfaceManager
    {
    }
}
