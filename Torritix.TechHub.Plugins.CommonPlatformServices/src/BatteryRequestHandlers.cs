using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Implements A3RequestHandler to retrieve battery instances for both the WMI interface and the BiosInfo interface.
    /// <remarks>
    /// An instance of Esif_a3_CplusPlus.A3 is required for A3Caller, so that is the instance the handler will provide.
    /// </remarks>
    /// </summary>
    public class A3BatteryRequestHandler : A3RequestHandler
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet object to use while creating handlers</param>
        /// <param name="methodInstance">Method instance the target proxy will provide</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        /// <param name="intf">Specifies what interface to use to retrieve data.  Valid values: <br />
        ///<c> WMI | PINVOKE | EC_MMIO | OS_API </c></param>
        public A3BatteryRequestHandler(IDataRetrieverMethodsSet methods
                                       , object methodInstance
                                       , IDtpLog log
                                       , SupportedDataRetrievalInterface intf)
            : base(methods, methodInstance, log, intf) { }
        #endregion

        //? "<summary>
        //? Creates an instance of BatteryProxy for each battery present on the system.
        //? </summary>
        //? <returns>List of instanced BatteryProxy</returns>"
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)

        {
            // Starts at 32 bytes for the WMI and SwSMI path; the Arm64 path raises it to 256.
            uint buffSize = 32;
            List<object> batteries = new List<object>();

            List<object> GetInstancesArm()
            {
                int availableBatteries = GetTotalAvailableBatteryCount();
                // An absent WMI count (-1) or zero batteries gives null, not an empty list, so
                // callers on Arm64 must handle null.
                if (availableBatteries == -1 || availableBatteries == 0) return null;

                int batteryCount = 0;
                // This overwrites the captured outer variable; it is safe only because the Arm64
                // path returns without reaching the loop below.
                buffSize = 256;
                var locations = Enum.GetValues(typeof(BatteryLocation));
                foreach (BatteryLocation location in locations)
                {
                    // NONE is a placeholder location, never a battery to probe.
                    if (location == BatteryLocation.InvalidLocation) continue;

                    Regs tmpReg = new Regs();
                    //set parameters for A3 calling
                    tmpReg.H.Al = 0xa3;
                    tmpReg.H.Ah = 0x21;
                    tmpReg.H.Bl = (byte)location;
                    tmpReg.H.Bh = 0x1C;

                    //BERT buffer
                    tmpReg.D.Ecx = buffSize;
                    ((IA3Caller)RetrieverInstance).SendA3WithRetBuff(ref tmpReg, buffSize);
                    // 0xFFFE means the return buffer was too small; this aborts the whole
                    // enumeration instead of skipping the location.
                    if (tmpReg.W.Ax == 0xFFFE) 
                    {
                        throw new DtpException("The buffer was not large enough to store all the data.");
                    }
                    // 0xFFFF means no battery at this location.
                    if (tmpReg.W.Ax == 0xFFFF) continue;

                    // A location missing from the table leaves batteryIndex at 0, and the proxy is
                    // still added.
                    EcRamAccessBattery.BatteryIndexLUT.TryGetValue(location, out uint batteryIndex);
                        
                    batteries.Add(new BatteryProxy(batteryIndex, location, null, this._methodsSet, handler, this._log));
                    batteryCount++;
                    // Stops early once the WMI count is reached, so locations later in enum order
                    // are not probed.
                    if(batteryCount == availableBatteries) break;
                }
                _log?.Debug($"Got total {batteries.Count} batteries from A3Battery BiosIntf.");
                return batteries;
            }

            int GetTotalAvailableBatteryCount()
            {
                try
                {
                    using var batteryStaticDataMOList = new SmarterWmiHelper2("root\\wmi", "BatteryStaticData").Get();
                    // Count enumerates the query result, so this is the number of
                    // BatteryStaticData instances.
                    return batteryStaticDataMOList.Count();
                }
                catch (Exception ex)
                {
                    _log.Debug($"Failed to get total available battery count from BatteryStaticData: {ex.Message}");
                }

                // -1 marks that the count could not be read, as opposed to zero batteries.
                return -1;
            }
        
            // Arm64 uses the WMI-counted path with the bigger buffer and returns its result
            // directly.
            if (OSArchitecture.GetOSArchitecture() == Architecture.Arm64) return GetInstancesArm();

            var wmi_locations = Enum.GetValues(typeof(BatteryLocation));
            foreach (BatteryLocation location in wmi_locations)
            {
                if (location == BatteryLocation.InvalidLocation) continue;

                Regs tmpReg = new Regs();
                //set parameters for A3 calling
                tmpReg.H.Al = 0xa3;
                tmpReg.H.Ah = 0x21;
                tmpReg.H.Bl = (byte)location;
                tmpReg.H.Bh = 0x1C;

                //BERT buffer
                tmpReg.D.Ecx = buffSize;
                ((IA3Caller)RetrieverInstance).SendA3WithRetBuff(ref tmpReg, buffSize);
                if (tmpReg.W.Ax == 0xFFFE)
                {
                    throw new DtpException("The buffer was not large enough to store all the data.");
                }
                // Besides 0xFFFF, 8611 is also treated as no battery here; on this path it is
                // compared in decimal.
                if (tmpReg.W.Ax == 0xFFFF || tmpReg.W.Ax == 8611) continue;

                // As on Arm64, an unmapped location gives index 0.
                EcRamAccessBattery.BatteryIndexLUT.TryGetValue(location, out uint batteryIndex);

                batteries.Add(new BatteryProxy(batteryIndex, location, null, _methodsSet, handler, _log));
            }

            _log?.Debug($"Got total {batteries.Count} batteries from A3Battery WMI/SwSMI.");
            return batteries;
        }
    }

    /// <summary>
    /// Implements A3RequestHandler to retrieve battery instances for the EC RAM Access interface.
    /// <remarks>
    /// An instance of the EC RAM accessor is required, so that is the instance
    /// the handler will provide, as well as a caller instance to control methods over that object.
    /// 
    /// </remarks>
    /// </summary>
    public class ECRamAccessBatteryRequestHandler : ECRamAccessRequestHandler
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet object to use while creating handlers</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        public ECRamAccessBatteryRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log)
            : base(methods, log) { }
        #endregion


        #region Overridable methods
        /// <summary>
        /// Creates an instance of BatteryProxy for each battery present on the system.
        /// </summary>
        /// <returns>List of instanced BatteryProxy</returns>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // The shared index variable is set by TryGetValue in Where and read in Select; this
            // works only because LINQ runs them element by element in order.
            List<object> battToReturn = [];

            uint index = 0;
            // Setting this in the collection initializer caused an error about initializing too early, so putting this here.
            
            battToReturn.AddRange(Enum.GetValues<BatteryLocation>().Where(location => location != BatteryLocation.InvalidLocation && EcRamAccessBattery.BatteryIndexLUT.TryGetValue(location, out index)).Select(location =>
            {
                try
                {
                    // Built only to probe support; the constructor throwing NotSupportedException
                    // is how an unusable index is detected, and the object is thrown away.
                    _ = new EcRamAccessBattery(this._methodsSet.EcRamAccessor, index, BatteryLocation.InvalidLocation);
                    // The probe passes location NONE, but the proxy gets the real location.
                    return new BatteryProxy(index, location, null, _methodsSet, handler, _log);
                }
                catch (NotSupportedException)
                {
                    _log?.Debug($"data of index-{index} is not supported.");
                    // Null entries are filtered out below, so unsupported indexes simply drop out.
                    return null;
                }
            }).Where(battery => battery != null).ToList());

            this._log?.Debug($"Got total {battToReturn.Count} batteries from EC RAM access WMI.");
            return battToReturn;
        }
        #endregion Overridable methods
    }

    /// <summary>
    /// Implements BaseDataRetrieveRequestHandler to retrieve battery instances for the OS API interface.
    /// <remarks>
    /// An instance of ManagementObject is needed.
    /// 
    /// <b>GetInstance()</b> is supported
    /// </remarks>
    /// </summary>
    public class OsApiBatteryRequestHandler : BaseDataRetrieveRequestHandler
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet object to use while creating handlers</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        public OsApiBatteryRequestHandler(IDataRetrieverMethodsSet methods,IDtpLog log)
            : base(methods, methods.OsApiCaller, log, SupportedDataRetrievalInterface.OsApi) { }
        #endregion

        #region Public methods
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <param name="retrieverInstances"><inheritdoc/></param>
        /// <param name="functionName"><inheritdoc/></param>
        /// <param name="parameters"><inheritdoc/></param>
        /// <returns></returns>
        public override List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            ValidateExecuteParameters(handler, retrieverInstances, functionName, parameters);

            return ExecuteMethod(handler, retrieverInstances, retrieverInstances?.OsApiInstance, functionName, parameters);
        }
        #endregion

        #region Overridable methods
        //? <summary>
        //? Creates an instance of BatteryProxy for each battery present on the system.
        //? </summary>
        //? <returns>List of instanced BatteryProxy</returns>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            List<object> batteries = new List<object>();
            if (RetrieverInstance is IOsApiCaller osApiCaller)
            {
                // A null query result leaves the list empty.
                using var batteryStaticDataList = osApiCaller.MakeOsWmiQuery("root\\wmi", "BatteryStaticData");
                if (batteryStaticDataList != null)
                {
                    foreach (System.Management.ManagementObject mObj in batteryStaticDataList)
                    {
                        // Instances with a null, empty or non-string InstanceName are skipped.
                        if (mObj["InstanceName"] is string instanceName && !String.IsNullOrEmpty(instanceName))
                        {
                            // WMI batteries are identified by instance name, so the index is 0 and
                            // the location NONE.
                            batteries.Add(new BatteryProxy(0u, BatteryLocation.InvalidLocation, instanceName, _methodsSet, handler, _log));
                        }
                    }
                }
            }

            return batteries;
        }
        #endregion
    }

    /// <summary>
    /// Implements BaseDataRetrieveRequestHandler to retrieve battery instances for the ECMmio.
    /// </summary>
    public class ECMmioBatteryRequestHandler : BaseDataRetrieveRequestHandler
    {
        #region Constructors
        /// <summary>
        /// Initializes an instance
        /// </summary>
        /// <param name="methods">IDataRetrieverMethodsSet object to use while creating handlers</param>
        /// <param name="log">IDtpLog object to use during logging</param>
        public ECMmioBatteryRequestHandler(IDataRetrieverMethodsSet methods, IDtpLog log)
             : base(methods, methods.EcMmioCaller, log, SupportedDataRetrievalInterface.EcMmIo) { }
        #endregion

        #region Public methods
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <param name="retrieverInstances"><inheritdoc/></param>
        /// <param name="functionName"><inheritdoc/></param>
        /// <param name="parameters"><inheritdoc/></param>
        /// <returns></returns>
        public override List<object> Execute(LinkedListNode<BaseDataRetrieveRequestHandler> handler, DataRetrieverInstanceSet retrieverInstances, string functionName, params object[] parameters)
        {
            // Unlike the other handlers, parameters are not validated before the call.
            return ExecuteMethod(handler, retrieverInstances, retrieverInstances?.ECMmioInstance, functionName, parameters);
        }
        #endregion

        #region Overridable methods
        /// <summary>
        /// Creates an instance of BatteryProxy for each battery present on the system.
        /// </summary>
        /// <returns>List of instanced BatteryProxy</returns>
        public override List<object> GetInstances(LinkedListNode<BaseDataRetrieveRequestHandler> handler)
        {
            // A caller that is not an IMmioCaller becomes null here; a null dereference in the
            // install check is turned into RetrievalMethodNullResultException.
            IMmioCaller tmpCaller = RetrieverInstance as IMmioCaller;
            List<object> batteries = [];
            try
            {
                var res = EcMmioBatteryRequest.SendBatteryInstallCheckRequest(tmpCaller);
                // Bit-level install flags decide primary (index 1, LOWER) and secondary (index 2,
                // UPPER).
                if (EcMmioBatteryHelper.GetPrimaryInstallCheck(res.Data.Data))
                {
                    batteries.Add(new BatteryProxy(0x1, BatteryLocation.LeftBayBattery, null, this._methodsSet, handler, _log));
                }

                if (EcMmioBatteryHelper.GetSecondaryInstallCheck(res.Data.Data))
                {
                    batteries.Add(new BatteryProxy(0x2, BatteryLocation.RightBayBattery, null, this._methodsSet, handler, _log));
                }

                this._log?.Debug($"Got total {batteries.Count} batteries from EC MMIO.");
                return batteries;
            }
            catch (NullReferenceException e)
            {
                throw new RetrievalMethodNullResultException("Error initializing EcMmio", e);
            }
            catch
            {
                // Any other failure of the install check falls back to probing each battery with a
                // data query.
                this._log?.Debug("Unable to perform battery install check using EcMmio");
            }

            //? Perform battery numeric data query detection
            _log?.Debug("Perform data query to detect presence of the batteries.");
            // Cleared so that no partial result from the failed install check remains.
            batteries = [];
            try
            {
                // Success of the data request is the only sign the battery exists; the returned
                // data is not used.
                EcMmioBatteryRequest.SendBatteryNumericDataRequest(tmpCaller, [0x1]);
                batteries.Add(new BatteryProxy(0x1, BatteryLocation.LeftBayBattery, null, this._methodsSet, handler, _log));
            }
            catch (RetrievalMethodNullResultException e)
            {
                _log.Debug(e, $"Exception happened when SendBatteryNumericDataRequest(0x1) - {e.Message}");
                // A null result points to a broken caller rather than a missing battery, so it is
                // rethrown instead of skipped.
                throw;
            }
            catch
            {
                // Any other failure only means the primary battery is treated as absent.
                _log?.Debug("Primary battery is not detected.");
            }

            try
            {
                // Probed on its own, so a missing primary battery does not stop detection of the
                // secondary.
                EcMmioBatteryRequest.SendBatteryNumericDataRequest(tmpCaller, [0x2]);
                batteries.Add(new BatteryProxy(0x2, BatteryLocation.RightBayBattery, null, this._methodsSet, handler, _log));
            }
            catch (RetrievalMethodNullResultException e)
            {
                _log.Debug(e, $"Exception happened when SendBatteryNumericDataRequest(0x2) - {e.Message}");
                throw;
            }
            catch
            {
                _log?.Debug("Secondary battery is not detected.");
            }

            this._log?.Debug($"Got total {batteries.Count} batteries from EC MMIO.");
            return batteries;
        }
        #endregion Overridable methods
    }
}
