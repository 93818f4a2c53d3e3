/*
 * Binds exports of atiadlxx.dll to static delegate fields that the rest of the library calls.
 * ResolveDelegates walks a fixed list of export names and asks the static resolver, an instance of
 * this class, to fill each field. The resolver's GetDelegate builds a Cdecl DllImport description
 * and passes it to DelegateHelper.CreateDelegate, with the search limited to System32. Callers
 * must run ResolveDelegates before invoking any field, and once a full pass completes, later calls
 * return at once. IsSucceeded folds ADL's several success codes into one boolean.
 */
using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace AmdDisplayLibrary;

/// <summary>
/// Implements IAdlDelegateResolver itself, so the static _resolver can simply be a new instance of
/// this class.
/// </summary>
public class AdlDelegator : IAdlDelegateResolver
{
    public const int AdlMaxPathLength         = 256;
    public const int AdlMaxAdapters           = 40;
    public const int AdlMaxDisplays           = 40;
    public const int AdlMaxDeviceName         = 32;
    public const int AdlMaxGlsyncPorts        = 8;
    public const int AdlMaxGlsyncPortLeds     = 8;
    public const int AdlMaxDisplayModes       = 1024;
    /// <summary>
    /// The capability values 1, 2, 4 and 8 are distinct bits, so several can be combined in one
    /// mask and each tested with a bitwise AND.
    /// </summary>
    public const int AdlDlFanctrlSupportsPercentRead  = 1;
    public const int AdlDlFanctrlSupportsPercentWrite = 2;
    public const int AdlDlFanctrlSupportsRpmRead      = 4;
    public const int AdlDlFanctrlSupportsRpmWrite     = 8;
    /// <summary>
    /// Unlike the capability bits above, these two are plain selector values compared for equality,
    /// not combined.
    /// </summary>
    public const int AdlDlFanctrlSpeedTypePercent     = 1;
    public const int AdlDlFanctrlSpeedTypeRpm         = 2;
    /// <summary>
    /// The library name placed in every DllImportAttribute built by GetDelegate.
    /// </summary>
    public const string AtiadlFilename                = "atiadlxx.dll";

    /// <summary>
    /// Every delegate field below starts null and is assigned only inside ResolveDelegates.
    /// </summary>
    internal static ADL_Main_Control_Create_Func ADL_Main_Control_Create;
    internal static ADL2_Main_Control_Create_Func ADL2_Main_Control_Create;
    internal static ADL_Main_Control_Destroy_Func ADL_Main_Control_Destroy;
    internal static ADL_Adapter_NumberOfAdapters_Get_Func ADL_Adapter_NumberOfAdapters_Get;
    internal static ADL_Adapter_AdapterInfo_Get_Func ADL_Adapter_AdapterInfo_Get;
    internal static ADL_Adapter_Active_Get_Func ADL_Adapter_Active_Get;
    internal static ADL_Display_DisplayInfo_Get_Func ADL_Display_DisplayInfo_Get;
    internal static ADL_Display_DisplayMapConfig_Get_Func ADL_Display_DisplayMapConfig_Get;
    internal static ADL_Overdrive5_Temperature_Get_Func ADL_Overdrive5_Temperature_Get;
    internal static ADL_Overdrive6_Temperature_Get_Func ADL_Overdrive6_Temperature_Get;
    internal static ADL_Overdrive5_FanSpeed_Get_Func ADL_Overdrive5_FanSpeed_Get;
    internal static ADL_Overdrive5_FanSpeedInfo_Get_Func ADL_Overdrive5_FanSpeedInfo_Get;
    internal static ADL_Overdrive6_FanSpeed_Get_Func ADL_Overdrive6_FanSpeed_Get;
    internal static ADL_Adapter_VideoBiosInfo_Get_Func ADL_Adapter_VideoBiosInfo_Get;
    internal static ADL_Graphics_Versions_Get_Func ADL_Graphics_Versions_Get;
    internal static ADL_Adapter_MemoryInfo_Get_Func ADL_Adapter_MemoryInfo_Get;
    internal static ADL_Overdrive_Caps_Func ADL_Overdrive_Caps;
    internal static ADL_Overdrive6_ThermalController_Caps_Func ADL_Overdrive6_ThermalController_Caps;
    internal static ADL2_OverdriveN_Temperature_Get_Func ADL2_OverdriveN_Temperature_Get;
    internal static ADL_Overdrive5_ODParameters_Get_Func ADL_Overdrive5_ODParameters_Get;
    internal static ADL_Overdrive5_CurrentActivity_Get_Func ADL_Overdrive5_CurrentActivity_Get;
    internal static ADL2_Overdrive6_CurrentPower_Get_Func ADL2_Overdrive6_CurrentPower_Get;

    /// <summary>
    /// Every lookup in ResolveDelegates goes through this resolver's GetDelegate.
    /// </summary>
    private static  IAdlDelegateResolver _resolver   = new AdlDelegator();
    /// <summary>
    /// Set only after the last lookup. If a lookup throws partway, it stays false, and the next
    /// call repeats the whole list and reassigns the fields that were already set.
    /// </summary>
    private static        bool       _isResolved = false;

    /// <summary>
    /// This second block of fields is filled in the same pass as the block above, even though it is
    /// declared separately.
    /// </summary>
    internal static ADL2_Main_Control_Destroy_Func ADL2_Main_Control_Destroy;
    internal static ADL2_Adapter_NumberOfAdapters_Get_Func ADL2_Adapter_NumberOfAdapters_Get;
    internal static ADL2_Adapter_Primary_Get_Func ADL2_Adapter_Primary_Get;
    internal static ADL2_Adapter_AdapterInfo_Get_Func ADL2_Adapter_AdapterInfo_Get;
    internal static ADL2_Adapter_Active_Get_Func ADL2_Adapter_Active_Get;
    internal static ADL2_DFP_GPUScalingEnable_Get_Func ADL2_DFP_GPUScalingEnable_Get;
    internal static ADL2_Display_PreservedAspectRatio_Get_Func ADL2_Display_PreservedAspectRatio_Get;
    internal static ADL2_Display_ImageExpansion_Get_Func ADL2_Display_ImageExpansion_Get;
    internal static ADL2_Display_DisplayInfo_Get_Func ADL2_Display_DisplayInfo_Get;
    internal static ADL2_Adapter_AdapterInfoX4_Get_Func ADL2_Adapter_AdapterInfoX4_Get;
    internal static ADL2_Display_Property_Get_Func ADL2_Display_Property_Get;
    internal static ADL2_Display_ColorDepth_Get_Func ADL2_Display_ColorDepth_Get;
    internal static ADL2_Display_SupportedColorDepth_Get_Func ADL2_Display_SupportedColorDepth_Get;
    internal static ADL2_Display_PixelFormat_Get_Func ADL2_Display_PixelFormat_Get;
    internal static ADL2_Display_SupportedPixelFormat_Get_Func ADL2_Display_SupportedPixelFormat_Get;
    internal static ADL2_DisplayPixelFormatDefault_Get_Func ADL2_DisplayPixelFormatDefault_Get;
    internal static ADL2_Display_FreeSyncState_Get_Func ADL2_Display_FreeSyncState_Get;
    internal static ADL2_Display_ColorTemperatureSource_Get_Func ADL2_Display_ColorTemperatureSource_Get;
    internal static ADL2_Display_Color_Get_Func ADL2_Display_Color_Get;
    internal static ADL2_Chill_Settings_Get_Func ADL2_Chill_Settings_Get;
    internal static ADL2_TurboSyncSupport_Get_Func ADL2_TurboSyncSupport_Get;
    internal static ADL2_Adapter_RegValueInt_Get_Func ADL2_Adapter_RegValueInt_Get;
    internal static ADL2_Adapter_RegValueString_Get_Func ADL2_Adapter_RegValueString_Get;

    /// <summary>
    /// Ok and its four Ok variants count as success, so OkWarning returns true. Any other status,
    /// including every error code, returns false.
    /// </summary>
    internal static bool IsSucceeded(AdlStatus status)
    {
        return status == AdlStatus.OkWait || status == AdlStatus.OkRestart ||
               status == AdlStatus.OkModeChange || status == AdlStatus.OkWarning ||
               status == AdlStatus.Ok;
    }

    /// <summary>
    /// PreserveSig = true hands the native return value straight back to the caller as the call's
    /// result. EntryPoint selects the export by name, and the constraint lets T be any reference
    /// type.
    /// </summary>
    public void GetDelegate<T>(string entryPoint, out T newDelegate) where T : class
    {
        DelegateHelper.CreateDelegate(
            new DllImportAttribute(AtiadlFilename)
            {
                CallingConvention = CallingConvention.Cdecl,
                PreserveSig = true,
                EntryPoint = entryPoint
            }, out newDelegate, DllImportSearchPath.System32);
    }

    /// <summary>
    /// Must run before any delegate field is used, because until then the fields are null.
    /// </summary>
    internal static void ResolveDelegates()
    {
        // Guarding with the flag makes repeat calls cheap once one full pass has finished.
        if (_isResolved)
        {
            return;
        }
        // The lookups do not depend on each other. Order matters only because a throwing lookup
        // stops the pass and leaves the later fields unassigned.
        _resolver.GetDelegate("ADL_Main_Control_Destroy", out ADL_Main_Control_Destroy);
        _resolver.GetDelegate("ADL_Adapter_NumberOfAdapters_Get", out ADL_Adapter_NumberOfAdapters_Get);
        _resolver.GetDelegate("ADL_Adapter_AdapterInfo_Get", out ADL_Adapter_AdapterInfo_Get);
        _resolver.GetDelegate("ADL_Adapter_Active_Get", out ADL_Adapter_Active_Get);
        _resolver.GetDelegate("ADL_Display_DisplayInfo_Get", out ADL_Display_DisplayInfo_Get);
        _resolver.GetDelegate("ADL_Display_DisplayMapConfig_Get", out ADL_Display_DisplayMapConfig_Get);
        _resolver.GetDelegate("ADL_Main_Control_Create", out ADL_Main_Control_Create);
        _resolver.GetDelegate("ADL_Overdrive5_Temperature_Get", out ADL_Overdrive5_Temperature_Get);
        _resolver.GetDelegate("ADL_Overdrive5_FanSpeed_Get", out ADL_Overdrive5_FanSpeed_Get);
        _resolver.GetDelegate("ADL_Overdrive5_FanSpeedInfo_Get", out ADL_Overdrive5_FanSpeedInfo_Get);
        _resolver.GetDelegate("ADL_Adapter_VideoBiosInfo_Get", out ADL_Adapter_VideoBiosInfo_Get);
        _resolver.GetDelegate("ADL_Graphics_Versions_Get", out ADL_Graphics_Versions_Get);
        _resolver.GetDelegate("ADL_Adapter_MemoryInfo_Get", out ADL_Adapter_MemoryInfo_Get);
        _resolver.GetDelegate("ADL_Overdrive_Caps", out ADL_Overdrive_Caps);
        _resolver.GetDelegate("ADL_Overdrive6_ThermalController_Caps", out ADL_Overdrive6_ThermalController_Caps)
            ;
        _resolver.GetDelegate("ADL_Overdrive6_Temperature_Get", out ADL_Overdrive6_Temperature_Get);
        _resolver.GetDelegate("ADL_Overdrive6_FanSpeed_Get", out ADL_Overdrive6_FanSpeed_Get);
        _resolver.GetDelegate("ADL2_Overdrive6_CurrentPower_Get", out ADL2_Overdrive6_CurrentPower_Get);
        _resolver.GetDelegate("ADL2_Main_Control_Create", out ADL2_Main_Control_Create);
        _resolver.GetDelegate("ADL2_Main_Control_Destroy", out ADL2_Main_Control_Destroy);
        _resolver.GetDelegate("ADL2_OverdriveN_Temperature_Get", out ADL2_OverdriveN_Temperature_Get);
        _resolver.GetDelegate("ADL_Overdrive5_ODParameters_Get", out ADL_Overdrive5_ODParameters_Get);
        _resolver.GetDelegate("ADL_Overdrive5_CurrentActivity_Get", out ADL_Overdrive5_CurrentActivity_Get);
        _resolver.GetDelegate("ADL2_Adapter_NumberOfAdapters_Get", out ADL2_Adapter_NumberOfAdapters_Get);
        _resolver.GetDelegate("ADL2_Adapter_Primary_Get", out ADL2_Adapter_Primary_Get);
        _resolver.GetDelegate("ADL2_Adapter_AdapterInfo_Get", out ADL2_Adapter_AdapterInfo_Get);
        _resolver.GetDelegate("ADL2_Adapter_Active_Get", out ADL2_Adapter_Active_Get);
        _resolver.GetDelegate("ADL2_Adapter_RegValueInt_Get", out ADL2_Adapter_RegValueInt_Get);
        _resolver.GetDelegate("ADL2_Adapter_RegValueString_Get", out ADL2_Adapter_RegValueString_Get);
        _resolver.GetDelegate("ADL2_DFP_GPUScalingEnable_Get", out ADL2_DFP_GPUScalingEnable_Get);
        _resolver.GetDelegate("ADL2_Display_PreservedAspectRatio_Get", out ADL2_Display_PreservedAspectRatio_Get);
        _resolver.GetDelegate("ADL2_Display_ImageExpansion_Get", out ADL2_Display_ImageExpansion_Get);
        _resolver.GetDelegate("ADL2_Display_DisplayInfo_Get", out ADL2_Display_DisplayInfo_Get);
        _resolver.GetDelegate("ADL2_Adapter_AdapterInfoX4_Get", out ADL2_Adapter_AdapterInfoX4_Get);
        _resolver.GetDelegate("ADL2_Display_Property_Get", out ADL2_Display_Property_Get);
        _resolver.GetDelegate("ADL2_Display_ColorDepth_Get", out ADL2_Display_ColorDepth_Get);
        _resolver.GetDelegate("ADL2_Display_SupportedColorDepth_Get", out ADL2_Display_SupportedColorDepth_Get);
        _resolver.GetDelegate("ADL2_Display_PixelFormat_Get", out ADL2_Display_PixelFormat_Get);
        _resolver.GetDelegate("ADL2_Display_SupportedPixelFormat_Get", out ADL2_Display_SupportedPixelFormat_Get);
        _resolver.GetDelegate("ADL2_DisplayPixelFormatDefault_Get", out ADL2_DisplayPixelFormatDefault_Get);
        _resolver.GetDelegate("ADL2_Display_FreeSyncState_Get", out ADL2_Display_FreeSyncState_Get);
        _resolver.GetDelegate("ADL2_Display_ColorTemperatureSource_Get", out ADL2_Display_ColorTemperatureSource_Get);
        _resolver.GetDelegate("ADL2_Display_Color_Get", out ADL2_Display_Color_Get);
        _resolver.GetDelegate("ADL2_Chill_Settings_Get", out ADL2_Chill_Settings_Get);
        _resolver.GetDelegate("ADL2_TurboSyncSupport_Get", out ADL2_TurboSyncSupport_Get);
        // Reached only when every lookup above has returned.
        _isResolved = true;
    }

}
