// Stand-in for System.Management.ManagementDateTimeConverter, which reads the CIM (DMTF) date and time
// form that WMI of the Windows host gives, "yyyyMMddHHmmss.ffffff" and the offset from UTC in minutes
// ("+060"); the Windows host is not here (see WmiRepository.cs). The result is in local time, as in WMI.
using System.Globalization;

namespace System.Management
{
    public static class ManagementDateTimeConverter
    {
        public static DateTime ToDateTime(string dmtfDate)
        {
            if (dmtfDate == null || dmtfDate.Length != 25 || (dmtfDate[21] != '+' && dmtfDate[21] != '-')
                || !DateTime.TryParseExact(dmtfDate[..21], "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                || !int.TryParse(dmtfDate[22..], NumberStyles.None, CultureInfo.InvariantCulture, out var minutes))
            {
                throw new ArgumentOutOfRangeException(nameof(dmtfDate));
            }

            var offset = TimeSpan.FromMinutes(dmtfDate[21] == '-' ? -minutes : minutes);
            return new DateTimeOffset(time, offset).LocalDateTime;
        }
    }
}
