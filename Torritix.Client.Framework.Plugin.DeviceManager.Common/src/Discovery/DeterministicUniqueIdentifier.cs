/*
 * Builds a hardware fingerprint for the local Windows machine by reading WMI classes into named
 * sections of an ordered dictionary, serializing them into a JSON-like string and hashing that
 * string. Refresh collects in a fixed order: computer system product, computer system, BIOS,
 * baseboard, TPM, and for virtual or mobile machines a misc section of GPU and boot disk serials.
 * It then stores the formatted hash in UniqueId, which ToString and InputCriteria compute lazily
 * on first use. The public entry points take one static lock, and nested calls such as Refresh
 * into SerializeInputCriteria re-enter it on the same thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Helper.Extensions;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery
{
    /// <summary>
    /// Collects different system information and calculates the fingerprint using those information.
    /// </summary>
    internal class DeterministicUniqueIdentifier: IUniqueIdentifier, IDurableUniqueIdentifier
    {
        /// <summary>
        /// Static, so every instance waits on the same monitor; a C# lock is re-entrant, which lets
        /// InputCriteria hold it while Refresh, CalculateFingerprint and SerializeInputCriteria
        /// take it again on the same thread.
        /// </summary>
        private static readonly object SyncObject = new object();

        /// <summary>
        /// Maps a section name to an OrderedDictionary of property name to string value. Insertion
        /// order decides the serialized order and therefore the hash. Sections are created in the
        /// order Refresh first fills them and are never cleared, so later refreshes merge into the
        /// sections already there.
        /// </summary>
        private readonly OrderedDictionary SpecDictionary;
        /// <summary>
        /// Set from PCSystemTypeEx or PCSystemType while the pc section is gathered. Only defined
        /// enum values are stored; otherwise the field keeps its previous value, the enum default
        /// on a fresh instance.
        /// </summary>
        private PCSystemType PcType;
        /// <summary>
        /// Placeholder values that IsValidUUID rejects, compared ignoring case, so they never reach
        /// the pcProduct section.
        /// </summary>
        private readonly string[] _InvalidUUIDs = { @"FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF", @"00000000-0000-0000-0000-000000000000" };


        /// <summary>
        /// Stays empty until a Refresh succeeds; an empty value is what makes ToString and
        /// InputCriteria run Refresh again.
        /// </summary>
        private string UniqueId = string.Empty;

        /// <summary>
        /// Written first into the hash input as "version":2, so changing it changes every
        /// fingerprint.
        /// </summary>
        private readonly double SpecVersion = 2;
        private ILog Log { get; set; }



        public DeterministicUniqueIdentifier(ILog log)
        {
            Log = log;
            SpecDictionary = new OrderedDictionary();
        }

        /// <summary>
        /// Returns the exact text that is hashed. The refresh and the serialization run under one
        /// lock, so the returned text belongs to the same collection as the current id.
        /// </summary>
        public string InputCriteria()
        {
            string jsoninput = string.Empty;

            lock (SyncObject)
            {
                if (string.IsNullOrWhiteSpace(UniqueId))
                {
                    Refresh();
                }
                jsoninput = SerializeInputCriteria();
            }

            return jsoninput;
        }

        /// <summary>
        /// Produces {"version":2,"section":{"key":"value",...},...} from SpecDictionary in
        /// insertion order. Keys are lower-cased with the current culture, values are written as
        /// they are without escaping, and blank keys or values are skipped. A section whose entries
        /// are all blank still appears as {}. Example: a single pc section holding Manufacturer=A
        /// gives {"version":2,"pc":{"manufacturer":"A"}}.
        /// </summary>
        string SerializeInputCriteria()
        {
            string jsonStr = string.Empty;
            lock (SyncObject)
            {


                StringBuilder sbInput = new StringBuilder("{");

                sbInput.AppendFormat(CultureInfo.InvariantCulture, "\"version\":{0}", SpecVersion);

                foreach (DictionaryEntry entry in SpecDictionary)
                {

                    string key = entry.Key as string;
                    OrderedDictionary prop = entry.Value as OrderedDictionary;

                    sbInput.AppendFormat(CultureInfo.InvariantCulture, ",\"{0}\":{{", key);

                    // Turns true after the first written pair, so commas fall only between pairs
                    // even when blank entries are skipped.
                    bool needComma = false;

                    foreach (DictionaryEntry e in prop)
                    {

                        string entrykey = e.Key as string;
                        string value = e.Value as string;

                        if (!string.IsNullOrWhiteSpace(entrykey) && !string.IsNullOrWhiteSpace(value))
                        {
                            sbInput.AppendFormat(CultureInfo.InvariantCulture, "{0}\"{1}\":\"{2}\"", needComma ? "," : "", entrykey.ToLower(CultureInfo.CurrentCulture), value);
                            needComma = true;
                        }
                    }

                    sbInput.Append(@"}");
                }

                sbInput.Append(@"}");

                jsonStr = sbInput.ToString();

            }
            return jsonStr;
        }
       

        /// <summary>
        /// Updates the system information
        /// </summary>
        public void Refresh()
        {
            // Order matters here. IsThisAVirtualSystem reads the pcProduct and pc sections, and
            // IsHandheldOrMobileSystem reads PcType; both are filled by AcquireComputerSystemInfo.
            // Every section must be in place before the hash is taken.
            lock (SyncObject)
            {
                // Any exception escaping the steps below, for example from a WMI class query or
                // from AcquireVideoControllerInfo, is logged and leaves UniqueId unchanged. A
                // failing first refresh therefore keeps it empty, and the next ToString tries
                // again.
                try
                {

                    AcquireComputerSystemInfo();

                    AcquireBaseboardInfo();

                    AcquireTPMInfo();

                    bool isMobileSystem = IsHandheldOrMobileSystem(PcType);
                    VMType vmType = VMType.None;
                    
                    bool isVM = IsThisAVirtualSystem(out vmType);
                    if (isVM)
                    {
                        if (Log != null)
                        {
                            Log.Debug("This system is a virtual system of type: {0}", vmType.ToString());
                        }
                    }
                    else
                    {
                        if(Log != null)
                        {
                            Log.Debug("This system is of type {0}. Its considered as {1} system.", PcType, isMobileSystem ? "a CLOSED" : "an OPEN");
                        }
                    }
                    // Virtual and handheld machines get an extra misc section holding GPU serials
                    // as GPU-SN0, GPU-SN1, ... plus BootDiskSerialNumber. That key is always
                    // added, so whenever video is not null the section is created, even as an
                    // empty {} when no serial was found; an empty boot disk value itself is
                    // dropped by AddToInfoDictionary.
                    if (isVM || isMobileSystem)
                    {
                        var video = AcquireVideoControllerInfo();
                        var bootDiskSerialNumber = GetBootableDiskSerialNumber();

                        if (video != null)
                        {
                            video.Add("BootDiskSerialNumber", bootDiskSerialNumber);
                            AddToInfoDictionary(@"misc", video);
                        }
                    }
                    // Only logs the collected sections and leaves them unchanged.
                    DumpCollectedProperties();

                    // The id covers the whole SpecDictionary, including sections kept from earlier
                    // refreshes.
                    UniqueId = CalculateFingerprint(SpecDictionary);
                }
                catch(Exception ex)
                {
                    if (Log != null)
                    {
                        Log.Error("Failed to determine unique id. See exception info for details.");
                        Log.Dump(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Computes the id lazily and returns an empty string when Refresh fails. The emptiness
        /// check runs outside the lock, while Refresh takes the lock itself.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(UniqueId))
            {
                Refresh();
            }

            return UniqueId;
        }

        /// <summary>
        /// The hash input comes from SerializeInputCriteria, which reads SpecDictionary; the
        /// parameter is only checked for emptiness and logged. Even an empty dictionary serializes
        /// to {"version":2}, so a fingerprint is still produced.
        /// </summary>
        string CalculateFingerprint(OrderedDictionary infoDictionary)
        {
            if (infoDictionary == null || infoDictionary.Count == 0)
            {
                Log.Debug("infoDictionary is null");
            }

            //Generate JSON like input
            string fingerprint = string.Empty;
            byte[] hash = null;

            string jsoninput = SerializeInputCriteria();

            //Number of iterations used to calculate the hashed value.
            int iterations = 9;

            if (!string.IsNullOrWhiteSpace(jsoninput))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Encoding.ASCII replaces each non-ASCII character with '?' before hashing.
                    byte[] buffer = Encoding.ASCII.GetBytes(jsoninput);
                    ms.Write(buffer, 0, buffer.Length);

                    byte[] hashValue = ms.ToArray();

                    if (hashValue.Length > 0)
                    {
                        using (HashAlgorithm hashAlg = SHA256.Create())
                        {
                            // Nine SHA-256 passes: the first hashes the ASCII text and each later
                            // pass hashes the previous digest, so the result is 32 bytes.
                            for (int iter = 0; iter < iterations; iter++)
                            {
                                hashValue = hashAlg.ComputeHash(hashValue);
                            }
                        }

                        hash = hashValue;
                    }
                }
            }

            if (hash != null)
            {
                //need the hex string to look like '959BF7A1-CFA7452D-B98A9082-3483260E-4A9BCD39-522D78FA-12000102-C96AA0B7'
                //so need to transform the hex in hex-hex sort of string.
                try
                {
                    StringBuilder sb = new StringBuilder();
                    // Each byte becomes two uppercase hex digits, and a dash follows every fourth
                    // byte except the last. The 32 bytes therefore give 8 groups of 8 digits
                    // joined by 7 dashes, 71 characters in all.
                    for (int i = 0; i < hash.Length; i++)
                    {
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "{0:X2}", hash[i]));
                        if (i % 4 == 3 && i + 1 != hash.Length)
                        {
                            sb.Append("-");
                        }
                    }
                    fingerprint = sb.ToString();
                }
                catch (Exception e)
                {
                    if (Log != null)
                    {
                        Log.Dump(e.ToString());
                    }
                }
            }
            return fingerprint;
        }

        /// <summary>
        /// This call order fixes the section order on the first refresh: pcProduct, then pc, then
        /// bios.
        /// </summary>
        void AcquireComputerSystemInfo()
        {
            GetSystemNameInfoFromWMI();
            GetSystemManufacturerInfoFromWMI();
            GetSystemSerialNumberFromWMI();
        }

        void GetSystemSerialNumberFromWMI()
        {
            //**** This code acquires only SERIAL NUMBER
            string[] biosProps = { @"SerialNumber" };
            IDictionary<string, string> propValues = AcquireInfoUsingWMI("Win32_Bios", biosProps);

            // AcquireInfoUsingWMI returns a dictionary or throws. Either exception ends in
            // Refresh's catch and abandons the whole refresh.
            if (propValues == null)
            {
                throw new InvalidOperationException("AcquireInfoUsingWMI returned null");
            }

            AddToInfoDictionary(@"bios", propValues);
            // Clearing the temporary dictionary does not affect the section, because
            // AddToInfoDictionary has already copied its pairs into the section's own
            // OrderedDictionary.
            propValues.Clear();
        }
      
        void GetSystemManufacturerInfoFromWMI()
        {
            List<string> propList = new List<string>()
            {
                @"Manufacturer",
                @"Model",
                @"PCSystemType",
            };

            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Asks for PCSystemTypeEx only on OS version 6.2 or later, meaning major above 6,
                // or major 6 with minor 2 or more. So 6.1 leaves it out, while 6.2 and 10.0
                // request it.
                if(Environment.OSVersion.Version.Major != 6 || Environment.OSVersion.Version.Minor >= 2)
                {
                    propList.Add(@"PCSystemTypeEx");
                }
            }

            IDictionary<string, string> propValues = AcquireInfoUsingWMI("Win32_ComputerSystem", propList.ToArray());
            
            if (propValues == null)
            {
                throw new InvalidOperationException("AcquireInfoUsingWMI returned null");
            }

            // PCSystemTypeEx wins when both came back; an empty result means neither property had
            // a value.
            string ptype = propValues.ContainsKey(@"PCSystemTypeEx") ? @"PCSystemTypeEx" : propValues.ContainsKey(@"PCSystemType") ? @"PCSystemType" : string.Empty;

            if (!string.IsNullOrWhiteSpace(ptype))
            {
                int value;
                // Only a numeric, defined PCSystemType value updates PcType. Both type keys are
                // removed either way, so the system type steers Refresh but never enters the hash
                // input.
                if (int.TryParse(propValues[ptype], out value) && Enum.IsDefined(typeof(PCSystemType), value))
                {
                    PcType = (PCSystemType)value;
                }
                propValues.Remove(@"PCSystemTypeEx");
                propValues.Remove(@"PCSystemType");
            }
            
            // By this point the pc section holds only Manufacturer and Model.
            AddToInfoDictionary(@"pc", propValues);
            propValues.Clear();
        }

        void GetSystemNameInfoFromWMI()
        {
            string[] csProductProp = { @"Name", @"IdentifyingNumber", @"UUID" };
            IDictionary<string, string> info = AcquireInfoUsingWMI("Win32_ComputerSystemProduct", csProductProp);

            if (info == null)
            {
                throw new InvalidOperationException(@"info is null");
            }
            
            // A placeholder UUID is dropped, so only a real UUID enters the hash input.
            if (info.ContainsKey("UUID") && !IsValidUUID(info["UUID"]))
            {
                info.Remove("UUID");
            }

            AddToInfoDictionary(@"pcProduct", info);
            info.Clear();
        }

        /// <summary>
        /// Queries every Win32_BaseBoard instance and keeps the listed properties from boards that
        /// are neither hot-swappable nor removable. A failing single property read is ignored. A
        /// failure of the query itself, or of the HotSwappable or Removable casts when a value is
        /// null, ends the loop. Whatever was gathered up to that point is still added as the
        /// baseBoard section.
        /// </summary>
        void AcquireBaseboardInfo()
        {
            string[] baseProp = { @"PartNumber", @"Manufacturer", @"Model", @"Product", @"SerialNumber", @"OtherIdentifyingInfo" };
            IDictionary<string, string> collection = new Dictionary<string, string>();
            try
            {
                using (ManagementObjectSearcher Win32 = new ManagementObjectSearcher(@"root\CIMV2", @"SELECT * FROM Win32_BaseBoard"))
                {
                    foreach (ManagementObject m in Win32.Get())
                    {
                        bool HotSwappable = (bool)m.GetPropertyValue(@"HotSwappable");
                        bool Removable = (bool)m.GetPropertyValue(@"Removable");
                        if (!(HotSwappable || Removable))
                        {

                            foreach (string prop in baseProp)
                            {

                                try
                                {
                                    if (m.GetPropertyValue(prop) != null)
                                    {
                                        string value = m.GetPropertyValue(prop).ToString();
                                        // Values are keyed by property name only, so several
                                        // qualifying boards share one key per property through
                                        // AddOrUpdate.
                                        collection.AddOrUpdate(prop, value);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ev)
            {
                if (Log != null)
                {
                    Log.Debug(ev.Message);
                    Log.Dump(ev.ToString());
                }
            }
            AddToInfoDictionary(@"baseBoard", collection);
            collection.Clear();
        }

        /// <summary>
        /// Reads Win32_Tpm from its own namespace, Root\CIMV2\Security\MicrosoftTpm. Access-denied
        /// management errors are logged at debug level and other errors are dumped; none of them
        /// escape. When nothing is read, AddToInfoDictionary skips the empty collection and no tpm
        /// section is created.
        /// </summary>
        void AcquireTPMInfo()
        {
            string[] tpmProperties = { "SpecVersion", "ManufacturerVersion", "ManufacturerVersionInfo", "ManufacturerId" };
            IDictionary<string, string> valueCollection = new Dictionary<string, string>();
            try
            {
                using (ManagementObjectSearcher win32 = new ManagementObjectSearcher(@"Root\CIMV2\Security\MicrosoftTpm", @"SELECT * FROM Win32_Tpm"))
                {
                    foreach (ManagementObject m in win32.Get())
                    {
                        foreach (string prop in tpmProperties)
                        {
                            try
                            {
                                if (m.GetPropertyValue(prop) != null)
                                {
                                    string value = m.GetPropertyValue(prop).ToString();
                                    valueCollection.AddOrUpdate(prop, value);
                                }
                            }
                            catch (Exception)
                            { }
                        }
                    }
                }
            }
            catch (AccessViolationException)
            {
                if (Log != null)
                {
                    Log.Debug("Access denied to query tpm information");
                }
            }
            catch (ManagementException e)
            {
                if (e.ErrorCode == ManagementStatus.AccessDenied)
                {
                    if (Log != null)
                    {
                        Log.Debug("Access denied to query tpm information");
                    }
                }
                else
                {   
                    if(Log != null)
                    {
                        Log.Dump(e.ToString());
                    }
                }
            } 
            
            catch (Exception ex)
            {
                if (Log != null)
                {
                    Log.Dump(ex.ToString());
                }
            }
            AddToInfoDictionary(@"tpm", valueCollection);
            valueCollection.Clear();
        }

        /// <summary>
        /// Returns one GPU-SNn entry per controller whose PNPDeviceID yields a serial. Entries are
        /// numbered from 0 without gaps, because gpuCount rises only on success. The result is null
        /// only if GetInstances gives null. Only a ManagementException is caught per property;
        /// other exceptions, including those from enumerating the instances, reach Refresh's catch.
        /// </summary>
        IDictionary<string, string> AcquireVideoControllerInfo()
        {
            IDictionary<string, string> value = null;

            using (ManagementClass videoCtrlMClass = new ManagementClass(@"Win32_VideoController"))
            {
                ManagementObjectCollection videoCtrlMObjCol = videoCtrlMClass.GetInstances();

                if (videoCtrlMObjCol != null)
                {
                    value = new Dictionary<string, string>();

                    string[] gpuDeviceProp = { @"PNPDeviceID" };

                    var gpuCount = 0;
                    foreach (var objInstance in videoCtrlMObjCol)
                    {
                        foreach (string propertyName in gpuDeviceProp)
                        {
                            string propertyValue = string.Empty;
                            try
                            {
                                propertyValue = objInstance?.Properties?[propertyName]?.Value?.ToString();
                                if (!string.IsNullOrEmpty(propertyValue))
                                {
                                    string serialNumber = PNPDeviceIdToSerialNumber(propertyValue);
                                    if (!string.IsNullOrEmpty(serialNumber))
                                    {
                                        string gid = string.Format(CultureInfo.InvariantCulture, "GPU-SN{0}", gpuCount++);

                                        value.AddOrUpdate(gid, serialNumber);
                                    }
                                }
                            }
                            catch (ManagementException e)
                            {
                                if (Log != null)
                                {
                                    Log.Error("Exception - Could not extract the property name {0} - {1}", propertyName, e.Message);
                                    Log.Dump(e.ToString());
                                }
                            }
                        }
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Splits the @PNPDeviceID at '\' and, when it has three parts,
        /// returns the second '&amp;'-separated part of the third one as the serial number.
        /// </summary>
        static string PNPDeviceIdToSerialNumber(string propVal)
        {
            string serialNumber = string.Empty;
            if (propVal == null)
            {
                throw new ArgumentNullException(@"propVal");
            }

            if (string.IsNullOrWhiteSpace(propVal))
            {
                throw new ArgumentException(@"empty property value");
            }

            // Example: PCI\VEN_A&DEV_B\4&XYZ&0&0008 splits into three parts; the third splits at
            // '&' into 4, XYZ, 0 and 0008, and XYZ is returned. Any other number of backslash
            // parts, or fewer than two '&' parts, gives an empty string.
            string[] propValues = propVal.Split('\\');
            if (propValues.Length == 3)
            {
                string[] t = propValues[2].Split('&');

                if (t.Length >= 2)
                {
                    serialNumber = t[1];
                }
            }

            return serialNumber;
        }

        /// <summary>
        /// Merges the non-blank pairs of info into the named section and creates the section at the
        /// end of SpecDictionary on first use. A null or empty info adds nothing. An info holding
        /// only blank values still creates an empty section, which serializes as {}. Each pair goes
        /// through AddOrUpdate, and a failure on one pair is logged without stopping the rest.
        /// </summary>
        void AddToInfoDictionary(string section, IDictionary<string, string> info)
        {
            
            if ((info?.Count ?? -1) > 0)
            {
                OrderedDictionary propDictionary;

                if (SpecDictionary.Contains(section))
                {
                    propDictionary = SpecDictionary[section] as OrderedDictionary;
                }
                else
                {
                    propDictionary = new OrderedDictionary();
                    SpecDictionary.Add(section, propDictionary);
                }

                foreach (KeyValuePair<string, string> keyValuePair in info ?? new Dictionary<string, string>())
                {
                    if (!string.IsNullOrWhiteSpace(keyValuePair.Key) && !string.IsNullOrWhiteSpace(keyValuePair.Value))
                    {
                        try
                        {
                            propDictionary.AddOrUpdate(keyValuePair.Key, keyValuePair.Value);
                        }
                        catch (Exception e)
                        {
                            if (Log != null)
                            {
                                Log.Dump(e.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for anything except the two placeholders, compared ignoring case; null and
        /// empty input also count as valid.
        /// </summary>
        bool IsValidUUID(string value)
        {
            foreach (string uuid in _InvalidUUIDs)
            {
                if (string.Compare(uuid, value, true, CultureInfo.InvariantCulture) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only Slate, Mobile and AppliancePC lead Refresh to collect the misc section on a machine
        /// not seen as virtual.
        /// </summary>
        static bool IsHandheldOrMobileSystem(PCSystemType pcType)
        {
            if (pcType == PCSystemType.Slate || pcType == PCSystemType.Mobile || pcType == PCSystemType.AppliancePC)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the named properties from every instance of a WMI class into one dictionary. With
        /// several instances, each property still has a single key, written through AddOrUpdate.
        /// Throws on a null or blank class name. Never returns null; the dictionary is empty when
        /// no instance has a value.
        /// </summary>
        IDictionary<string, string> AcquireInfoUsingWMI(string mgmtClass, string[] propertyNames)
        {
            if (string.IsNullOrWhiteSpace(mgmtClass ?? throw new ArgumentNullException(@"mgmtClass")))
            {
                throw new ArgumentException(@"Empty Management class");
            }

            IDictionary<string, string> info = new Dictionary<string, string>();

            using (ManagementClass workObject = new ManagementClass(mgmtClass))
            {
                ManagementObjectCollection objCollection = workObject.GetInstances();

                if (objCollection != null)
                {
                    foreach (ManagementObject item in objCollection)
                    {
                        AddPropertiesToInfo(propertyNames, info, item);
                    }
                }
            }

            return info;
        }

        void AddPropertiesToInfo(string[] propertyNames, IDictionary<string, string> propCollection, ManagementBaseObject item)
        {
            // Every requested name is read in turn and filled when it has a value.
            foreach (string propertyName in propertyNames ?? new string[0])
            if (propertyName != null)
            {
                // Only a ManagementException is caught, logged with the property name, and the
                // loop moves on. A null item or property value turns into null through the ?.
                // chain and is skipped by the check below.
                try
                {
                    string value = item?.Properties?[propertyName]?.Value?.ToString();

                    if (!string.IsNullOrEmpty(value) && propCollection != null)
                    {
                        propCollection.AddOrUpdate(propertyName, value);
                    }
                }
                catch (ManagementException e)
                {
                    if (Log != null)
                    {
                        Log.Error("Exception - Could not extract the property name {0} - {1}", propertyName, e.Message);
                        Log.Dump(e.ToString());
                    }
                }
            }
        }

       
        /// <summary>
        /// Takes the boot disk index from the Win32_OperatingSystem Name, which the code expects to
        /// contain "harddisk" followed by the disk number. It then reads the SerialNumber of the
        /// Win32_PhysicalMedia related to the Win32_DiskDrive with that Index. Any exception is
        /// dumped and the serial read so far, usually empty, is returned.
        /// </summary>
        string GetBootableDiskSerialNumber()
        {
            string bootableSerialNumber = string.Empty;

            try
            {
                string[] osProp = new string[] { "name" };
                var result = AcquireInfoUsingWMI("Win32_OperatingSystem", osProp);
                if (result != null && result.ContainsKey("name"))
                {
                    var l = result["name"].ToLower(CultureInfo.CurrentCulture);
                    // The +8 is the length of "harddisk", so i points just past it. Exactly one
                    // character is read, so the index is taken as a single digit. Example: a name
                    // ending in \device\harddisk0\partition2 gives drive 0 and the query WHERE
                    // Index=0.
                    int i = l.IndexOf("harddisk", StringComparison.InvariantCultureIgnoreCase) + 8;
                    int drive = Convert.ToInt16(l.Substring(i, 1),CultureInfo.InvariantCulture);
                    using (ManagementObjectSearcher osDiskCollection = new ManagementObjectSearcher(@"SELECT * FROM Win32_DiskDrive WHERE Index=" + drive.ToString()))
                    {
                        foreach (ManagementObject osCollection in osDiskCollection.Get())
                        {
                            foreach(ManagementObject m in osCollection.GetRelated(@"Win32_PhysicalMedia"))
                            {
                                // If several media are related, the last serial read is kept. A
                                // null SerialNumber throws, and the catch below returns whatever
                                // was read before it.
                                bootableSerialNumber = m[@"SerialNumber"].ToString();
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                if (Log != null)
                {
                    Log.Dump(e.ToString());
                }
            }
            return bootableSerialNumber;
        }

        /// <summary>
        /// Logs the sections in the same order as the hash input, but with original key case, no
        /// version entry and a newline between sections. Nothing here feeds the hash.
        /// </summary>
        void DumpCollectedProperties()
        {
            if (SpecDictionary != null)
            {
                bool firstItem = false;
                StringBuilder sb = new StringBuilder("\n");

                foreach (DictionaryEntry specEntry in SpecDictionary)
                {

                    string key = specEntry.Key as string;
                    OrderedDictionary values = specEntry.Value as OrderedDictionary;

                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}\"{1}\":{{", firstItem ? ",\n" : "", key);

                    bool needComma = false;

                    foreach (DictionaryEntry prop in values)
                    {

                        string entrykey = prop.Key as string;
                        string value = prop.Value as string;

                        if (!string.IsNullOrWhiteSpace(entrykey) && !string.IsNullOrWhiteSpace(value))
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, "{0}\"{1}\":\"{2}\"", needComma ? "," : "", entrykey, value);
                            needComma = true;
                        }
                    }

                    sb.Append(@"}");
                    // Set after the first section, so every later section is prefixed with a comma
                    // and a newline.
                    firstItem = true;
                }


                if(Log != null)
                {
                    Log.Dump(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Flags a VM when "virtual" appears in the pcProduct Name or UUID or in the pc Model. It
        /// then picks the VM kind from the pc Manufacturer, falling back to the pcProduct Name when
        /// no manufacturer was collected. Example: Name "VMware Virtual Platform" sets isVM, and
        /// Manufacturer "VMware, Inc." selects VMWare. A VM with no pc section, or with no
        /// manufacturer and an unrecognized name, stays VMType.None.
        /// </summary>
        bool IsThisAVirtualSystem(out VMType vmType)
        {

            bool isVM = false;
            vmType = VMType.None;
            if (SpecDictionary != null)
            {
                string Name = string.Empty;
                string manufacturer = string.Empty;
                string model = string.Empty;
                OrderedDictionary csPropertyBlock = SpecDictionary.Contains("pcProduct") ? SpecDictionary["pcProduct"] as OrderedDictionary : null;
                if (csPropertyBlock != null)
                {
                    if (csPropertyBlock.Contains("Name"))
                    {
                        Name = csPropertyBlock["Name"] as string;
                        if (Name.ToLower(CultureInfo.CurrentCulture).IndexOf("virtual", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            isVM = true;
                        }
                    }
                    if (csPropertyBlock.Contains("UUID"))
                    {
                        if ((csPropertyBlock["UUID"] as string).ToLower(CultureInfo.CurrentCulture).IndexOf("virtual", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            isVM = true;
                        }
                    }
                }
                OrderedDictionary csProductPropertyBlock = SpecDictionary.Contains("pc") ? SpecDictionary["pc"] as OrderedDictionary : null;
                if (csProductPropertyBlock != null)
                {
                    if (csProductPropertyBlock.Contains("Model"))
                    {
                        model = csProductPropertyBlock["Model"] as string;
                        if (model.ToLower(CultureInfo.CurrentCulture).IndexOf("virtual", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            isVM = true;
                        }
                    }
                    if (csProductPropertyBlock.Contains("Manufacturer"))
                    {
                        manufacturer = csProductPropertyBlock["Manufacturer"] as string;
                    }
                }

                if (isVM && csProductPropertyBlock != null)
                {
                    // The checks run in order, so a manufacturer containing both "microsoft" and
                    // "vmware" is reported as HyperV; any unmatched manufacturer gives Other.
                    if (!string.IsNullOrWhiteSpace(manufacturer))
                    {
                        if (manufacturer.ToLower(CultureInfo.CurrentCulture).IndexOf("microsoft", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            vmType = VMType.HyperV;
                        }
                        else if (manufacturer.ToLower(CultureInfo.CurrentCulture).IndexOf("vmware", StringComparison.InvariantCultureIgnoreCase) >= 0 || Name.ToLower(CultureInfo.CurrentCulture).IndexOf("vmware", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            vmType = VMType.VMWare;
                        }
                        else if (manufacturer.ToLower(CultureInfo.CurrentCulture).IndexOf("innotek", StringComparison.InvariantCultureIgnoreCase) >= 0
                               || manufacturer.ToLower(CultureInfo.CurrentCulture).IndexOf("oracle", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            vmType = VMType.VBox;
                        }
                        else
                        {
                            vmType = VMType.Other;
                        }
                    }
                    else
                    {
                        string lowerCaseName = Name.ToLower(CultureInfo.CurrentCulture);
                        if (lowerCaseName.IndexOf("vmware", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            vmType = VMType.VMWare;
                        }
                        else if (lowerCaseName.IndexOf("virtualbox", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            vmType = VMType.VBox;
                        }
                        else if (lowerCaseName.IndexOf("virtual machine", StringComparison.InvariantCultureIgnoreCase) >= 0
                                 || lowerCaseName.IndexOf("virtual pc", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            vmType = VMType.HyperV;
                        }
                    }
                }
                // Runs for every system, not only VMs. When the pcProduct Name equals the pc Model
                // ignoring case, Name is removed so the same text is not hashed twice. When
                // neither value exists, both are empty and compare equal, and Remove on a missing
                // key does nothing.
                if (string.Compare(Name, model, true, CultureInfo.InvariantCulture) == 0)
                {
                    csPropertyBlock?.Remove("Name");
                }
            }
            return isVM;
        }
    }
}
