using System;
using System.Runtime.InteropServices;
using adlx;

namespace AMDDisplayLibrary
{
    // The calls into the native display library: start-up, shutdown and the adapter and Overdrive
    // queries, each copied from the driver's native layout into the managed structures.
    public sealed unsafe partial class Library
    {
        private const int AdapterInfoSize = 1572;
        private const int MaxPerformanceLevels = 16;
        private const int MaxPmLogSensors = 256;

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Initialize()
        {
            lock (locker)
            {
                if (context != null)
                    return true;
                dll = (HINSTANCE__*)AdlLibrary.Load();
                void* created = null;
                if (AdlLibrary.ADL2_Main_ControlX2_Create(1, &created) != 0)
                {
                    Uninitialize();
                    return false;
                }
                context = created;
                return true;
            }
        }

        private void Uninitialize()
        {
            lock (locker)
            {
                if (context != null)
                    AdlLibrary.ADL2_Main_Control_Destroy(context);
                context = null;
                if (dll != null)
                    AdlLibrary.Free(dll);
                dll = null;
            }
        }

        public ADLResults Adapter_AdapterInfo_Get(out AdapterInfo[] adapters)
        {
            adapters = null;
            int count = 0;
            var result = (ADLResults)AdlLibrary.ADL2_Adapter_NumberOfAdapters_Get(context, &count);
            if (result != ADLResults.Ok || count <= 0)
                return result;
            var buffer = (byte*)NativeMemory.AllocZeroed((nuint)(count * AdapterInfoSize));
            try
            {
                result = (ADLResults)AdlLibrary.ADL2_Adapter_AdapterInfo_Get(context, buffer, count * AdapterInfoSize);
                if (result != ADLResults.Ok)
                    return result;
                adapters = new AdapterInfo[count];
                for (var i = 0; i < count; i++)
                {
                    // Native layout: size, index, UDID[256], bus, device, function, vendor,
                    // adapter name[256], display name[256], present, exist, driver path[256],
                    // driver path ext[256], PnP string[256], OS display index.
                    var p = buffer + i * AdapterInfoSize;
                    adapters[i] = new AdapterInfo
                    {
                        adapterIndex = *(int*)(p + 4),
                        deviceId = Marshal.PtrToStringAnsi((IntPtr)(p + 8)),
                        busNumber = *(int*)(p + 264),
                        deviceNumber = *(int*)(p + 268),
                        functionNumber = *(int*)(p + 272),
                        vendorId = *(int*)(p + 276),
                        adapterName = Marshal.PtrToStringAnsi((IntPtr)(p + 280)),
                        displayName = Marshal.PtrToStringAnsi((IntPtr)(p + 536)),
                        present = *(int*)(p + 792) != 0,
                        exist = *(int*)(p + 796) != 0,
                        driverPath = Marshal.PtrToStringAnsi((IntPtr)(p + 800)),
                        driverPathExt = Marshal.PtrToStringAnsi((IntPtr)(p + 1056)),
                        pnpString = Marshal.PtrToStringAnsi((IntPtr)(p + 1312)),
                        osDisplayIndex = *(int*)(p + 1568),
                    };
                }
                return result;
            }
            finally
            {
                NativeMemory.Free(buffer);
            }
        }

        public ADLResults Adapter_ASICFamilyType_Get(int adapterIndex, out ASICType types, out ASICType valids)
        {
            int t = 0, v = 0;
            var result = (ADLResults)AdlLibrary.ADL2_Adapter_ASICFamilyType_Get(context, adapterIndex, &t, &v);
            types = (ASICType)t;
            valids = (ASICType)v;
            return result;
        }

        public ADLResults Overdrive_Caps(int adapterIndex, out bool supported, out bool enabled, out int version)
        {
            int s = 0, e = 0, v = 0;
            var result = (ADLResults)AdlLibrary.ADL2_Overdrive_Caps(context, adapterIndex, &s, &e, &v);
            supported = s != 0;
            enabled = e != 0;
            version = v;
            return result;
        }

        public ADLResults OverdriveN_CapabilitiesX2_Get(int adapterIndex, out ADLODNCapabilitiesX2 capabilities)
        {
            ADLODNCapabilitiesX2 value = default;
            var result = (ADLResults)AdlLibrary.ADL2_OverdriveN_CapabilitiesX2_Get(context, adapterIndex, &value);
            capabilities = value;
            return result;
        }

        public ADLResults OverdriveN_SystemClocksX2_Get(int adapterIndex, ADLODNControlType mode, out ADLODNPerformanceLevelsX2 clocks)
        {
            clocks = default;
            // Native layout: size, mode, level count, then per level clock, vddc, enabled, control.
            var size = 12 + MaxPerformanceLevels * 16;
            var buffer = (int*)NativeMemory.AllocZeroed((nuint)size);
            try
            {
                buffer[0] = size;
                buffer[1] = (int)mode;
                buffer[2] = MaxPerformanceLevels;
                var result = (ADLResults)AdlLibrary.ADL2_OverdriveN_SystemClocksX2_Get(context, adapterIndex, buffer);
                if (result != ADLResults.Ok)
                    return result;
                var count = Math.Clamp(buffer[2], 0, MaxPerformanceLevels);
                clocks.mode = (ADLODNControlType)buffer[1];
                clocks.levels = new ADLODNPerformanceLevelsX2.ADLODNPerformanceLevelX2[count];
                for (var i = 0; i < count; i++)
                {
                    var level = buffer + 3 + i * 4;
                    clocks.levels[i] = new ADLODNPerformanceLevelsX2.ADLODNPerformanceLevelX2
                    {
                        clock = level[0],
                        vddc = level[1],
                        enabled = level[2] != 0,
                        control = (ADLODNDPMMaskType)level[3],
                    };
                }
                return result;
            }
            finally
            {
                NativeMemory.Free(buffer);
            }
        }

        public ADLResults OverdriveN_PerformanceStatus_Get(int adapterIndex, out ADLODNPerformanceStatus status)
        {
            ADLODNPerformanceStatus value = default;
            var result = (ADLResults)AdlLibrary.ADL2_OverdriveN_PerformanceStatus_Get(context, adapterIndex, &value);
            status = value;
            return result;
        }

        public ADLResults OverdriveN_Temperature_Get(int adapterIndex, int temperatureType, out int temperature)
        {
            int value = 0;
            var result = (ADLResults)AdlLibrary.ADL2_OverdriveN_Temperature_Get(context, adapterIndex, temperatureType, &value);
            temperature = value;
            return result;
        }

        public ADLResults OverdriveN_FanControl_Get(int adapterIndex, out ADLODNFanControl fanControl)
        {
            ADLODNFanControl value = default;
            var result = (ADLResults)AdlLibrary.ADL2_OverdriveN_FanControl_Get(context, adapterIndex, &value);
            fanControl = value;
            return result;
        }

        public ADLResults Overdrive6_CurrentPower_Get(int adapterIndex, int powerType, out int currentValue)
        {
            int value = 0;
            var result = (ADLResults)AdlLibrary.ADL2_Overdrive6_CurrentPower_Get(context, adapterIndex, powerType, &value);
            currentValue = value;
            return result;
        }

        public ADLResults Overdrive8_Init_Setting_Get(int adapterIndex, out ADLOD8InitSetting setting)
        {
            setting = default;
            int capabilities = 0, count = 0;
            void* list = null;
            var result = (ADLResults)AdlLibrary.ADL2_Overdrive8_Init_SettingX2_Get(context, adapterIndex, &capabilities, &count, &list);
            if (result != ADLResults.Ok)
                return result;
            try
            {
                // One entry per setting id, in id order: feature, minimum, maximum, default.
                setting.overdrive8Capabilities = (ADLOD8FeatureControl)capabilities;
                setting.od8SettingTable = new ADLOD8SingleInitSetting[count];
                for (var i = 0; i < count; i++)
                {
                    var entry = (int*)list + i * 4;
                    setting.od8SettingTable[i] = new ADLOD8SingleInitSetting
                    {
                        id = (ADLOD8SettingId)i,
                        featureID = (ADLOD8FeatureControl)entry[0],
                        minValue = entry[1],
                        maxValue = entry[2],
                        defaultValue = entry[3],
                    };
                }
                return result;
            }
            finally
            {
                NativeMemory.Free(list);
            }
        }

        public ADLResults Overdrive8_Current_Setting_Get(int adapterIndex, out ADLOD8CurrentSetting setting)
        {
            setting = default;
            int count = 0;
            int* list = null;
            var result = (ADLResults)AdlLibrary.ADL2_Overdrive8_Current_SettingX2_Get(context, adapterIndex, &count, &list);
            if (result != ADLResults.Ok)
                return result;
            try
            {
                setting.od8SettingTable = new ADLOD8SingleCurrentSetting[count];
                for (var i = 0; i < count; i++)
                    setting.od8SettingTable[i] = new ADLOD8SingleCurrentSetting { id = (ADLOD8SettingId)i, currentValue = list[i] };
                return result;
            }
            finally
            {
                NativeMemory.Free(list);
            }
        }

        public ADLResults New_QueryPMLogData_Get(int adapterIndex, ref ADLPMLogDataOutput pmLogData)
        {
            // Native layout: size, then per sensor type a supported flag and a value.
            var size = 4 + MaxPmLogSensors * 8;
            var buffer = (int*)NativeMemory.AllocZeroed((nuint)size);
            try
            {
                buffer[0] = size;
                var result = (ADLResults)AdlLibrary.ADL2_New_QueryPMLogData_Get(context, adapterIndex, buffer);
                if (result != ADLResults.Ok)
                    return result;
                pmLogData.sensors = new ADLSingleSensorData[MaxPmLogSensors];
                for (var i = 0; i < MaxPmLogSensors; i++)
                    pmLogData.sensors[i] = new ADLSingleSensorData { type = (ADLSensorType)i, supported = buffer[1 + i * 2] != 0, value = buffer[2 + i * 2] };
                return result;
            }
            finally
            {
                NativeMemory.Free(buffer);
            }
        }
    }
}
