/*
 * Declares delegate types for context-based native entry points. Each takes the context handle
 * first, then an adapter index and often a display index. Each returns an AdlStatus, with results
 * coming back through ref or out parameters.
 */
using System;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace AmdDisplayLibrary;

internal delegate AdlStatus ADL2_Adapter_Active_Get_Func(IntPtr context, int adapterIndex, ref int active);
/// <summary>
/// The adapter data arrives as a native pointer with its count in numAdapters, so the caller
/// converts the buffer itself.
/// </summary>
internal delegate AdlStatus ADL2_Adapter_AdapterInfoX4_Get_Func(IntPtr context, int adapterIndex, ref int numAdapters, out IntPtr adapterInfoBuffer);
/// <summary>
/// The struct is passed by ref, so native code writes into the caller's instance; inputSize is
/// passed alongside it.
/// </summary>
internal delegate AdlStatus ADL2_Adapter_AdapterInfo_Get_Func(IntPtr context, ref ADLAdapterInfo lpInfo, int inputSize);
internal delegate AdlStatus ADL2_Adapter_NumberOfAdapters_Get_Func(IntPtr context, ref int numAdapters);
internal delegate AdlStatus ADL2_Adapter_Primary_Get_Func(IntPtr context, ref int primaryAdapterIndex);
/// <summary>
/// Sub-key and key name are raw pointers, so the caller marshals the strings before the call and
/// frees them after it; the integer arrives in keyValue.
/// </summary>
internal delegate AdlStatus ADL2_Adapter_RegValueInt_Get_Func(IntPtr context, int adapterIndex, int driverPathOption, IntPtr subKey, IntPtr keyName, ref int keyValue);
/// <summary>
/// iSize is the capacity of the keyValue buffer, which the caller supplies.
/// </summary>
internal delegate AdlStatus ADL2_Adapter_RegValueString_Get_Func(IntPtr context, int adapterIndex, int driverPathOption, IntPtr subKey, IntPtr keyName, int iSize, IntPtr keyValue);
internal delegate AdlStatus ADL2_Chill_Settings_Get_Func(IntPtr context, int adapterIndex, ref int enabled);
internal delegate AdlStatus ADL2_DFP_GPUScalingEnable_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int support, ref int current, ref int defaultValue);
internal delegate AdlStatus ADL2_DisplayPixelFormatDefault_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int pixelFormat);
internal delegate AdlStatus ADL2_Display_ColorDepth_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int colorDepth);
internal delegate AdlStatus ADL2_Display_ColorTemperatureSource_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int source);
internal delegate AdlStatus ADL2_Display_Color_Get_Func(IntPtr context, int adapterIndex, int displayIndex, int colorType, ref int currentColor, ref int defaultColor, ref int min, ref int max, ref int step);
/// <summary>
/// Displays come back as an unmanaged buffer with their count in numDisplays, and the caller reads
/// the buffer element by element.
/// </summary>
internal delegate AdlStatus ADL2_Display_DisplayInfo_Get_Func(IntPtr context, int adapterIndex, ref int numDisplays, out IntPtr displayInfoBuffer, int forceDetect);
internal delegate AdlStatus ADL2_Display_FreeSyncState_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int currentState, ref int defaultState, ref int minRefreshRateInMicroHz, ref int maxRefreshRateInMicroHz);
internal delegate AdlStatus ADL2_Display_ImageExpansion_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int support, ref int current, ref int defaultValue);
internal delegate AdlStatus ADL2_Display_PixelFormat_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int pixelFormat);
internal delegate AdlStatus ADL2_Display_PreservedAspectRatio_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int support, ref int current, ref int defaultValue);
internal delegate AdlStatus ADL2_Display_Property_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref ADLDisplayProperty displayProperty);
internal delegate AdlStatus ADL2_Display_SupportedColorDepth_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int colorDepth);
internal delegate AdlStatus ADL2_Display_SupportedPixelFormat_Get_Func(IntPtr context, int adapterIndex, int displayIndex, ref int pixelFormat);
/// <summary>
/// The allocation callback is handed to native code, so the delegate instance must stay referenced
/// while native code may call it, or the garbage collector can reclaim it. The context created here
/// is what every other ADL2 delegate takes as its first argument.
/// </summary>
internal delegate AdlStatus ADL2_Main_Control_Create_Func(USER_Main_Memory_Alloc_Func callback, int enumConnectedAdapters, out IntPtr context);
/// <summary>
/// Ends the context from Create; the handle must not be passed to other calls after this.
/// </summary>
internal delegate AdlStatus ADL2_Main_Control_Destroy_Func(IntPtr context);
/// <summary>
/// The enum argument chooses which power reading is written to currentValue.
/// </summary>
internal delegate AdlStatus ADL2_Overdrive6_CurrentPower_Get_Func(IntPtr context, int adapterIndex, ADLODNCurrentPowerType powerType, out int currentValue);
internal delegate AdlStatus ADL2_OverdriveN_Temperature_Get_Func(IntPtr context, int adapterIndex, ADLODNTemperatureType temperatureType, out int temperature);
internal delegate AdlStatus ADL2_TurboSyncSupport_Get_Func(IntPtr context, int adapterIndex, ref int turboSyncSupported);
