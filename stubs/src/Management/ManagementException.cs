// Stand-in for System.Management.ManagementException and ManagementStatus, the errors that WMI gives on
// the Windows host, which this machine lacks (see WmiRepository.cs). Only the statuses that the callers
// test or that the stand-in raises are here, with WMI's values.
namespace System.Management
{
    public enum ManagementStatus
    {
        NotFound = unchecked((int)0x80041002),
        AccessDenied = unchecked((int)0x80041003),
        InvalidNamespace = unchecked((int)0x8004100E),
        InvalidClass = unchecked((int)0x80041010),
        InvalidQuery = unchecked((int)0x80041017),
        InvalidMethod = unchecked((int)0x8004102E),
    }

    public class ManagementException : SystemException
    {
        internal ManagementException(ManagementStatus errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
            HResult = (int)errorCode;
        }

        public ManagementStatus ErrorCode { get; }
    }
}
