/*
 * Reads the ACPI FADT firmware table and reports whether its Flags have the
 * LowPowerS0IdleSupportedFlagMask bit set. A first sizing call returns the table length, and a
 * buffer of that size is then filled by a second call. Any size mismatch or exception yields
 * false, logged only when a log is passed in.
 */
using System;
using System.Runtime.InteropServices;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
  internal class ModernStandbyStateHelperImplement : IModernStandbyStateHelper
  {
    private const uint ACPITableProviderSignature      = 0x41435049;
    private const uint ACPIFADTTableId                 = 0x50434146;
    private const uint LowPowerS0IdleSupportedFlagMask = 0x00200000;

    #region Public Methods and Operators

    public bool GetCurrentModernStandbySupportStatus(IDtpLog? log)
    {
      // Called with no buffer and zero length, this returns the size needed to hold the table.
      var iSize = AcpiWin32API.GetSystemFirmwareTable(ACPITableProviderSignature, ACPIFADTTableId, IntPtr.Zero, 0);

      var aTableBuffer = IntPtr.Zero;
      try
      {
        aTableBuffer = Marshal.AllocHGlobal((int)iSize);

        var iActualSize = AcpiWin32API.GetSystemFirmwareTable(ACPITableProviderSignature, ACPIFADTTableId, aTableBuffer, iSize);
        if (iActualSize != iSize)
        {
          if (log != null)
          {
            log.Error(@$"{nameof(GetCurrentModernStandbySupportStatus)} - Size is not as expected").
                Debug($@"Expected: {iSize}, actual: {iActualSize}");
          }
          return false;
        }

        var fadt = (AcpiTableFADT)Marshal.PtrToStructure(aTableBuffer, typeof(AcpiTableFADT));
        return (fadt.Flags & LowPowerS0IdleSupportedFlagMask) != 0;
      }
      catch (Exception ex)
      {
        if (log != null)
        {
          log.Error(@$"{nameof(GetCurrentModernStandbySupportStatus)} - Error when get system firmware table").
              Debug(ex);
        }
        return false;
      }
      finally
      {
        // Runs on every path; if allocation never happened the pointer is still IntPtr.Zero, which
        // FreeHGlobal ignores.
        Marshal.FreeHGlobal(aTableBuffer);
      }
    }

    #endregion
  }
}
