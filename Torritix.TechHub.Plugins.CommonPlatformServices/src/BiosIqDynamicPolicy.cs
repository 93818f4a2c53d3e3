/*
 * Reads, holds and writes back a binary BIOS IQ policy through WMI methods on the first BIQLOG
 * instance in the root\dcim\sysman\iq namespace. PopulateBiosIqDynamicPolicy calls GetBiosIqPolicy
 * and walks the returned bytes in a fixed order: the version, a storage policy, five namespace
 * policies, one byte pair per scenario, and any trailing extra bytes. Callers can then change
 * those objects and call SetBiosIqDynamicPolicy. It rebuilds a buffer of the size last read, in
 * the same order, and passes it to SetBiosIqPolicy. The write refuses to run until a read has
 * stored a nonzero version and size, and both calls take the same lock, so a read and a write on
 * one instance never overlap.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Management;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// One instance holds one policy snapshot. After construction, the private version, size and
    /// extra-bytes fields are changed only by PopulateBiosIqDynamicPolicy, and
    /// ConstructPolicyBuffer reads them back.
    /// </summary>
    public class BiosIqDynamicPolicy
    {
        /// <summary>
        /// Both WMI methods build a fresh ManagementScope from this namespace on every call.
        /// </summary>
        private const string BiosIqNamespace = @"root\dcim\sysman\iq";
        /// <summary>
        /// The query selects all instances of this class, but only the first one returned is used.
        /// If there is no instance, First throws, and each method's catch block handles that.
        /// </summary>
        private const string BiqLogClassPath = "BIQLOG";

        /// <summary>
        /// Zero means no successful read yet, and SetBiosIqDynamicPolicy uses it as its guard. A
        /// policy whose real version is zero therefore can never be written back.
        /// </summary>
        private uint _iqBasePolicyVersion;
        public uint iqBasePolicyVersion => _iqBasePolicyVersion;
        /// <summary>
        /// This is the byte count reported by GetBiosIqPolicy, and it sizes the write buffer
        /// exactly. If the parts serialize to fewer bytes, the tail is sent as zeros. If they
        /// serialize to more, the write fails.
        /// </summary>
        private uint _policySize;
        /// <summary>
        /// Replaced as a whole on each successful read; the BinaryReader in
        /// PopulateBiosIqDynamicPolicy parses this array.
        /// </summary>
        private byte[] _rawBiosIqPolicyData;

        public BiosIqStoragePolicy StoragePolicy { get; set; } = new BiosIqStoragePolicy();
        public BiosIqNamespacePolicy NamespaceConfiguration { get; set; } = new BiosIqNamespacePolicy();
        public BiosIqNamespacePolicy NamespacePerformance { get; set; } = new BiosIqNamespacePolicy();
        public BiosIqNamespacePolicy NamespaceSecurity { get; set; } = new BiosIqNamespacePolicy();
        public BiosIqNamespacePolicy NamespaceUpdateAndRecovery { get; set; } = new BiosIqNamespacePolicy();
        public BiosIqNamespacePolicy NamespaceDiagnostics { get; set; } = new BiosIqNamespacePolicy();
        /// <summary>
        /// The constructor adds one entry per Scenario value. The entry count decides how many byte
        /// pairs are read and written, so replacing the dictionary through the setter changes the
        /// layout.
        /// </summary>
        public Dictionary<Scenario, BiosIqScenarioPolicy> Scenarios { get; set; } = new Dictionary<Scenario, BiosIqScenarioPolicy>();

        // Additional policy data yet to be defined.
        private byte?[] _extraPolicyData;

        private readonly IDtpLog _log;

        /// <summary>
        /// Every log call in this class uses ?., so a null log only silences logging.
        /// </summary>
        public BiosIqDynamicPolicy(IDtpLog log)
        {
            _log = log;

            _policySize = 0;
            _iqBasePolicyVersion = 0;

            // Filling the dictionary here means each scenario already has a policy object,
            // defaulting to DisableLogging and NamespaceIdConfiguration, before any read.
            Enum.GetValues<Scenario>().ForEach(s => Scenarios.Add(s, new BiosIqScenarioPolicy()));
        }




        private void HexDumpBuffer(byte[] buffer, uint bufferSize, string message)
        {
        }


        /// <summary>
        /// Flip endianness (byteorder) of an unsigned 32-bit value if the system architecture is little endian.
        /// For example if incoming value is 0x12_34_56_78 then we flip into 0x78_56_34_12 else the inbound
        /// value is returned as is.
        /// </summary>
        /// <param name="inQWord">Big endian or little endian unsigned 32-bit value</param>
        /// <returns>Big endian (in from the WMI interface)</returns>
        private uint FlipEndian32(uint inQWord, bool systemIsLittleEndian)
        {
            // The caller supplies the byte order. The method does not check
            // BitConverter.IsLittleEndian itself, and BitConverter.GetBytes produces bytes in the
            // machine's order, so reversing them swaps the value's byte order.
            if (systemIsLittleEndian)
            {
                byte[] bytes = BitConverter.GetBytes(inQWord);
                Array.Reverse(bytes);
                return BitConverter.ToUInt32(bytes, 0);
            }
            else
            {
                return inQWord;
            }
        }

        /// <summary>
        /// Construct a binary buffer that contains the value types in the correct sequence, and conforming
        /// to the size restrictions. Byte arrays are presumed to be of the largest permissible size.
        /// </summary>
        /// <returns>Bytes ready to be blasted down the wire at the mercy of WMI.</returns>
        /// <exception cref="DtpException">Error occurred constructing the policy buffer</exception>
        private byte[] ConstructPolicyBuffer()
        {
            try
            {
                // A MemoryStream over a fixed array cannot grow. If the parts write more than
                // _policySize bytes, the write throws NotSupportedException, which is wrapped
                // below. Any bytes left unwritten stay zero.
                var policyBytes = new byte[_policySize];
                using (var writer = new BinaryWriter(new MemoryStream(policyBytes)))
                {
                    // size is never changed, so the reserved two-byte slot is always written as
                    // zero, whatever was read into it.
                    int size = 0;

                    // Total fixed 4 Byte version value
                    writer.Write(_iqBasePolicyVersion);

                    // Total storage allowance and offload control of 18 Bytes
                    StoragePolicy!.SerializeInto(writer);

                    // A reserved 2 Byte slot set to zero
                    writer.Write((UInt16)(size));

                    // Default namespace consuming potentially 95 Bytes
                    NamespaceConfiguration!.SerializeInto(writer);

                    // Performance namespace consuming potentially 151 Bytes
                    NamespacePerformance!.SerializeInto(writer);

                    // Security namespace consuming potentially 55 Bytes
                    NamespaceSecurity!.SerializeInto(writer);

                    // Update & Recovery namespace consuming potentially 60 Bytes
                    NamespaceUpdateAndRecovery!.SerializeInto(writer);

                    // Diagnostics namespace consuming potentially 121 Bytes
                    NamespaceDiagnostics!.SerializeInto(writer);

                    // Each scenario requires two bytes. Total of 16 scenarios equals 32 bytes. 
                    foreach (var scenarioPolicy in Scenarios.Values)
                    {
                        // Pairs are written in Scenarios.Values order, the same walk
                        // PopulateBiosIqDynamicPolicy uses. Each pair therefore goes back to the
                        // scenario it came from, provided the dictionary is not rebuilt between
                        // the two calls.
                        writer.Write((byte)scenarioPolicy.MainControl);
                        writer.Write((byte)scenarioPolicy.NamespaceId);
                    }

                    // Are there any extras?
                    if (_extraPolicyData[0] != null)
                    {
                        // The extra bytes captured by the last read are written back unchanged, in
                        // their original order, after the scenario pairs.
                        int maxLength = _extraPolicyData.Length;
                        for (uint i = 0; i < maxLength; i++)
                        {
                            writer.Write(_extraPolicyData[i].Value);
                        }
                    }
                    return policyBytes;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an overrun of the fixed buffer, reaches the caller as a
                // DtpException with the original exception attached as the inner exception.
                throw new DtpException("ConstructPolicyBuffer: Error occurred constructing the policy buffer", ex);
            }
        }

        public void SetBiosIqDynamicPolicy()
        {
            // Both fields hold the constructor's zeros until a GetBiosIqPolicy call returns status
            // 0 and its output is parsed. A write before a read therefore stops here.
            if (_iqBasePolicyVersion is 0 || _policySize <= 0)
            {
                throw new DtpException("SetBiosIqDynamicPolicy: Policy Information Not available. Please call GetBiosIqDynamicPolicy before calling SetBiosIqDynamicPolicy");
            }
            // Same lock as PopulateBiosIqDynamicPolicy, so a write cannot interleave with a read
            // that is refilling these fields.
            lock (_wmiLock)
            {
                try
                {
                    ManagementScope scope = new ManagementScope(BiosIqNamespace);
                    ObjectQuery query = new SelectQuery($"SELECT * FROM {BiqLogClassPath}");
                    using var biosIqClass = new ManagementObjectSearcher(scope, query);

                    // When the query finds no instance, First throws InvalidOperationException,
                    // and the catch block below wraps it.
                    ManagementObject managementObj = biosIqClass.Get().OfType<ManagementObject>().ToList().First();

                    // The buffer is built inside the try block, so serialization failures are
                    // logged here as well as passed on.
                    var policyBuffer = ConstructPolicyBuffer();
                    HexDumpBuffer(policyBuffer, _policySize, "SetPolicy");

                    ManagementBaseObject managementBaseObject = managementObj.GetMethodParameters("SetBiosIqPolicy");

                    // The size is sent separately from the array. It equals the array's length,
                    // because ConstructPolicyBuffer allocates exactly _policySize bytes.
                    managementBaseObject["PolicySize"] = _policySize;
                    managementBaseObject["BiosIqPolicy"] = policyBuffer;

                    ManagementBaseObject callMethod;
                    callMethod = managementObj.InvokeMethod("SetBiosIqPolicy", managementBaseObject, null);

                    // A nonzero Status is turned into an exception, which the catch below logs
                    // and passes on to the caller.
                    int wmi = (int)callMethod["Status"];
                    if (wmi != 0)
                    {
                        throw new DtpException("SetBiosIqDynamicPolicy: WMI method \"SetBiosIqDynamicPolicy\" Failed");
                    }
                }
                catch (Exception ex)
                {
                    _log?.Error("Failure during BiosIqDynamicPolicy.").Debug(ex);
                    // DtpExceptions, from the status check or ConstructPolicyBuffer, are rethrown
                    // as they are with their stack intact. Any other failure is wrapped once.
                    if (ex is DtpException) throw;
                    throw new DtpException("SetBiosIqDynamicPolicy: Failure writing the policy.", ex);
                }
            }
        }




        /// <summary>
        /// Serializes WMI access within one instance only; separate BiosIqDynamicPolicy objects do
        /// not share this lock.
        /// </summary>
        private readonly object _wmiLock = new object();
        public void PopulateBiosIqDynamicPolicy()
        {
            lock (_wmiLock)
            {
                try
                {
                    ManagementScope scope = new ManagementScope(BiosIqNamespace);
                    ObjectQuery query = new SelectQuery($"SELECT * FROM {BiqLogClassPath}");
                    using var biosIqClass = new ManagementObjectSearcher(scope, query);

                    ManagementObject managementObj = biosIqClass.Get().OfType<ManagementObject>().ToList().First();

                    ManagementBaseObject managementBaseObject = managementObj.GetMethodParameters("GetBiosIqPolicy");
                    ManagementBaseObject callMethod = managementObj.InvokeMethod("GetBiosIqPolicy", managementBaseObject, null);
                    int wmi = (int)callMethod["Status"];
                    // The status is checked before any output property is read, so a failed call
                    // leaves the size and the raw buffer untouched.
                    if (wmi != 0)
                    {
                        throw new DtpException("PopulateBiosIqDynamicPolicy: GetBiosIqPolicy WMI call has returned but has failed.");
                    }

                    _policySize = (uint)callMethod["PolicySize"];
                    _rawBiosIqPolicyData = (byte[])callMethod["BiosIqPolicy"];

                    HexDumpBuffer(_rawBiosIqPolicyData, _policySize, "GetPolicy");

                    // BinaryReader reads multi-byte values little-endian, the same order
                    // BinaryWriter uses in ConstructPolicyBuffer, so a read followed by a write
                    // round-trips the layout.
                    using (var reader = new BinaryReader(new MemoryStream(_rawBiosIqPolicyData)))
                    {
                        // A fresh stream starts at 0, so bytesRead below equals the reader's final
                        // position.
                        long startPosition = reader.BaseStream.Position;

                        // Total fixed 4 Byte version value
                        _iqBasePolicyVersion = reader.ReadUInt32();

                        // Total storage allowance and offload control of 18 Bytes
                        StoragePolicy!.SerializeOut(reader);

                        // A reserved 2 Byte slot
                        byte[] reservedBlock = reader.ReadBytes(2);

                        // Default namespace consuming potentially 95 Bytes
                        NamespaceConfiguration!.SerializeOut(reader);

                        // Performance namespace consuming potentially 151 Bytes
                        NamespacePerformance!.SerializeOut(reader);

                        // Security namespace consuming potentially 55 Bytes
                        NamespaceSecurity!.SerializeOut(reader);

                        // Update & Recovery namespace consuming potentially 60 Bytes
                        NamespaceUpdateAndRecovery!.SerializeOut(reader);

                        // Diagnostics namespace consuming potentially 121 Bytes
                        NamespaceDiagnostics!.SerializeOut(reader);

                        // Each scenario requires two bytes. Total of 16 scenarios equals 32 bytes. 
                        foreach (var scenarioPolicy in Scenarios.Values)
                        {
                            // Each byte is cast straight to its enum type without range checks, so
                            // values outside the declared members are kept as they are.
                            scenarioPolicy.MainControl = (BiosIqPolicyMainControlKnob)reader.ReadByte();
                            scenarioPolicy.NamespaceId = (BiosIqNamespaceId)reader.ReadByte();
                        }

                        // How much of the _policySize value has been read?
                        long bytesRead = reader.BaseStream.Position - startPosition;
                        // Example: with PolicySize 600 and the reader at 560, 40 bytes go into
                        // _extraPolicyData. If parsing consumed more than PolicySize, the result
                        // is negative and takes the no-extras branch. A buffer shorter than the
                        // parse needs throws EndOfStreamException instead.
                        long bytesRemaining = _policySize - bytesRead;
                        _log?.Debug($"GetBiosIqDynamicPolicy: policySize: {_policySize}");
                        _log?.Debug($"GetBiosIqDynamicPolicy: bytesRead: {bytesRead}");
                        _log?.Debug($"GetBiosIqDynamicPolicy: bytesRemaining: {bytesRemaining}");

                        // Are there any extras?
                        if (bytesRemaining > 0)
                        {
                            // The nullable element type lets index 0 hold the null marker when
                            // there are no extras.
                            _extraPolicyData = new byte?[bytesRemaining];
                            for (uint i = 0; i < bytesRemaining; i++)
                            {
                                _extraPolicyData[i] = reader.ReadByte();
                            }
                        }
                        else
                        {
                            _extraPolicyData = new byte?[1] { null };
                        }
                        _log?.Debug($"_extraPolicyData.Length: {_extraPolicyData.Length}");
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the write, a failed read is logged and swallowed, so the caller gets
                    // no exception. Fields assigned before the failure keep their new values, and
                    // the rest keep their old ones.
                    _log?.Error("Failure during BiosIqDynamicPolicy.").Debug(ex);
                }
            }
        }
    }

    /// <summary>
    /// Occupies 18 bytes: three uint budgets, a uint trigger point, then one byte each for the
    /// destination and the threshold.
    /// </summary>
    public class BiosIqStoragePolicy
    {
        public UInt32 TotalStorageBudgetDram { get; set; }
        public UInt32 TotalStorageBudgetNvram { get; set; }
        public UInt32 TotalStorageBudgetHdd { get; set; }
        public BiosIqOffloadDestination OffloadDestination { get; set; }
        public byte OffloadThreshold { get; set; }
        public UInt32 OffloadTriggerPoint { get; set; }

        /// <summary>
        /// Defaults to zero budgets and OffloadToNvram. Both constructors are internal, so only
        /// this assembly creates instances.
        /// </summary>
        internal BiosIqStoragePolicy() : this(0u, 0u, 0u, BiosIqOffloadDestination.OffloadToNvram, 0, 0u) { }
        internal BiosIqStoragePolicy(uint totalStorageBudgetDram, uint totalStorageBudgetNvram, uint totalStorageBudgetHdd,
            BiosIqOffloadDestination offloadDestination, byte offloadThreshold, uint offloadTriggerPoint)
        {
            // All unit data in MiB
            TotalStorageBudgetDram = totalStorageBudgetDram;
            TotalStorageBudgetNvram = totalStorageBudgetNvram;
            TotalStorageBudgetHdd = totalStorageBudgetHdd;
            OffloadDestination = offloadDestination;
            OffloadThreshold = offloadThreshold;
            OffloadTriggerPoint = offloadTriggerPoint;
        }

        /// <summary>
        /// The byte order differs from the declaration order, because the trigger point comes
        /// before the destination and the threshold. SerializeOut must keep exactly this sequence.
        /// </summary>
        internal void SerializeInto(BinaryWriter bw)
        {
            try
            {
                bw.Write(TotalStorageBudgetDram);
                bw.Write(TotalStorageBudgetNvram);
                bw.Write(TotalStorageBudgetHdd);
                bw.Write(OffloadTriggerPoint);
                bw.Write((byte)OffloadDestination);
                bw.Write(OffloadThreshold);
            }
            catch (Exception ex)
            {
                throw new DtpException("SerializeInto: Failure writing to storage policy.", ex);
            }
        }
        /// <summary>
        /// Mirrors SerializeInto field for field and consumes 18 bytes. A short stream raises
        /// EndOfStreamException, which is wrapped here and then logged by
        /// PopulateBiosIqDynamicPolicy.
        /// </summary>
        internal void SerializeOut(BinaryReader rw)
        {
            try
            {
                TotalStorageBudgetDram = rw.ReadUInt32();
                TotalStorageBudgetNvram = rw.ReadUInt32();
                TotalStorageBudgetHdd = rw.ReadUInt32();
                OffloadTriggerPoint = rw.ReadUInt32();
                OffloadDestination = (BiosIqOffloadDestination)rw.ReadByte();
                OffloadThreshold = rw.ReadByte();
            }
            catch (Exception ex)
            {
                throw new DtpException("SerializeOut: Failure reading from storage policy.", ex);
            }
        }
    }

    /// <summary>
    /// Each of the two fields is written and read as a single byte in the scenario section of the
    /// policy buffer.
    /// </summary>
    public class BiosIqScenarioPolicy
    {
        public BiosIqPolicyMainControlKnob MainControl;
        public BiosIqNamespaceId NamespaceId;
        internal BiosIqScenarioPolicy() : this (BiosIqPolicyMainControlKnob.DisableLogging, BiosIqNamespaceId.NamespaceIdConfiguration) { }

        internal BiosIqScenarioPolicy(BiosIqPolicyMainControlKnob mainControl, BiosIqNamespaceId namespaceId)
        {
            MainControl = mainControl;
            NamespaceId = namespaceId;
        }
    }
}
