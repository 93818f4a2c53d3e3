/*
 * Reads and clears BIOS IQ event records kept in NVRAM by calling methods on a single instance of
 * a WMI class. The constructor binds that instance once, and every other method invokes WMI
 * methods on it. Info and alert records are read the same way: a count method gives the number of
 * records, then a data method is called once per index, and each record's bytes are decoded as
 * ASCII text. The data and delete methods report a Status, and a nonzero or unparseable status
 * ends the call with a DtpException.
 */
using System;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Exceptions;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Management;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

/// <summary>
/// Represents an implementation of the <see cref="IPrebootBiosIqSource"/> interface
/// that interfaces with NVRAM to retrieve and delete preboot IQ events.
/// </summary>
[PrebootBiosIqSource]
public class NvRamBiosIqSource : IPrebootBiosIqSource
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NvRamBiosIqSource"/> class.
    /// </summary>
    /// <exception cref="DtpException">Thrown when the BIQLOG class instance is not found or doesn't exist.</exception>
    public NvRamBiosIqSource()
    {
        // A missing instance raises a DtpException directly. That exception is not a
        // ManagementException, so it passes through the catch below unchanged, while a WMI failure
        // such as an absent class is wrapped.
        try
        {
            var wmiInstance = new SmarterWmiHelper(BiosIqNamespace, BiosIqLogClass).Get();
            // Only the first instance returned is kept; any further instances are ignored.
            _iqLogInst = wmiInstance?.FirstOrDefault() ?? null;

            if (_iqLogInst == null)
            {
                throw new DtpException($"{nameof(NvRamBiosIqSource)}: Instance of WMI class {BiosIqLogClass} not found");
            }
        }
        catch (ManagementException mex)
        {
            throw new DtpException($"{nameof(NvRamBiosIqSource)}: {BiosIqLogClass} WMI class does not exist", mex);
        }
    }

    /// <inheritdoc/>
    public List<string> GetEventsJson()
    {
        // Info records come first and alert records are appended after them. If reading alerts
        // throws, the info records already read are lost along with the exception.
        var events = GetInfoEventsJson();
        events.AddRange(GetAlertEventsJson());
        return events;
    }

    /// <inheritdoc/>
    public List<string> GetInfoEventsJson()
    {
        var result = new List<string>();

        ManagementBaseObject inParams = _iqLogInst.GetMethodParameters(GetInfoCountMethod);
        // The count is parsed from the string form of InstanceCount, so a non-numeric value raises
        // a DtpException instead of returning a partial list.
        ManagementBaseObject outParams = _iqLogInst.InvokeMethod(GetInfoCountMethod, inParams, null!);

        if (!int.TryParse(outParams["InstanceCount"].ToString(), out int recordCount))
        {
            throw new DtpException($"{nameof(GetInfoEventsJson)}: Could not parse Instance Count after invoking {GetInfoCountMethod}");
        }

        // One parameter object is fetched and reused for every record, with only RecordIndex
        // changed on each pass.
        ManagementBaseObject inParamsInfoEvents = _iqLogInst.GetMethodParameters(GetInfoInstancesMethod);

        // Indexes run from 0 to count minus one, so a count of 3 reads records 0, 1 and 2, and a
        // count of zero or less returns an empty list.
        for (int index = 0; index < recordCount; index++)
        {
            inParamsInfoEvents["RecordIndex"] = index;
            outParams = _iqLogInst.InvokeMethod(GetInfoInstancesMethod, inParamsInfoEvents, null!);

            if (!int.TryParse(outParams["Status"].ToString(), out int status))
            {
                throw new DtpException($"{nameof(GetInfoEventsJson)}: Could not parse status while invoking {GetInfoInstancesMethod} at record index {index}");
            }

            // Status 0 means the record is available. Codes 1 and 2 map to specific messages and
            // any other value to a generic one, and every nonzero status abandons the records
            // already collected.
            if (status != 0)
            {
                if (status == 1)
                {
                    throw new DtpException($"{nameof(GetInfoEventsJson)}: Invoking {GetInfoInstancesMethod} at record index {index} resulted in an error");
                }
                else if (status == 2)
                {
                    throw new DtpException($"{nameof(GetInfoEventsJson)}: Invalid parameter {index} when invoking {GetInfoInstancesMethod}");
                }
                else
                {
                    throw new DtpException($"{nameof(GetInfoEventsJson)}: Unknown error occurred");
                }
            }

            // Only the first RecordDataSize bytes of RecordData are decoded, and ASCII decoding
            // turns bytes above 127 into question marks.
            result.Add(System.Text.Encoding.ASCII.GetString(outParams["RecordData"] as byte[], 0, Convert.ToInt32(outParams["RecordDataSize"])));
        }

        return result;
    }

    /// <inheritdoc/>
    public List<string> GetAlertEventsJson()
    {
        var result = new List<string>();

        // Mirrors the info path above, using the alert count and data methods, the same status
        // codes and the same ASCII decoding.
        ManagementBaseObject inParams = _iqLogInst.GetMethodParameters(GetAlertCountMethod);
        ManagementBaseObject outParams = _iqLogInst.InvokeMethod(GetAlertCountMethod, inParams, null!);

        if (!int.TryParse(outParams["InstanceCount"].ToString(), out int recordCount))
        {
            throw new DtpException($"{nameof(GetAlertEventsJson)}: Could not parse Instance Count after invoking {GetAlertCountMethod}");
        }

        ManagementBaseObject inParamsAlertEvents = _iqLogInst.GetMethodParameters(GetAlertInstancesMethod);

        for (int index = 0; index < recordCount; index++)
        {
            inParamsAlertEvents["RecordIndex"] = index;
            outParams = _iqLogInst.InvokeMethod(GetAlertInstancesMethod, inParamsAlertEvents, null!);

            if (!int.TryParse(outParams["Status"].ToString(), out int status))
            {
                throw new DtpException($"{nameof(GetAlertEventsJson)}: Could not parse status while invoking {GetAlertInstancesMethod} at record index {index}");
            }

            if (status != 0)
            {
                if (status == 1)
                {
                    throw new DtpException($"{nameof(GetAlertEventsJson)}: Invoking {GetAlertInstancesMethod} at record index {index} resulted in an error");
                }
                else if (status == 2)
                {
                    throw new DtpException($"{nameof(GetAlertEventsJson)}: Invalid parameter {index} when invoking {GetAlertInstancesMethod}");
                }
                else
                {
                    throw new DtpException($"{nameof(GetAlertEventsJson)}: Unknown error occurred");
                }
            }

            result.Add(System.Text.Encoding.ASCII.GetString(outParams["RecordData"] as byte[], 0, Convert.ToInt32(outParams["RecordDataSize"])));
        }

        return result;
    }

    /// <inheritdoc />
    public void DeleteAllRecords()
    {
        // Info records are deleted before alert records. A failure while deleting info records
        // throws before the alert delete is attempted.
        DeleteInfoRecords();
        DeleteAlertRecords();
    }

    /// <inheritdoc />
    public void DeleteInfoRecords()
    {
        // The delete method takes no input parameters, so null is passed for both arguments.
        ManagementBaseObject outParams = _iqLogInst.InvokeMethod(DeleteInfoRecordsMethod, null!, null!);

        if (!int.TryParse(outParams["Status"].ToString(), out int status))
        {
            throw new DtpException($"{nameof(DeleteInfoRecords)}: Could not parse status while invoking {DeleteInfoRecordsMethod}");
        }

        // Only status 0 counts as success. Unlike the data reads there is no separate code 2 case,
        // so any status other than 0 or 1 gets the generic message.
        if (status != 0)
        {
            if (status == 1)
            {
                throw new DtpException($"{nameof(DeleteInfoRecords)}: Deleting Info Records resulted in an error");
            }
            else
            {
                throw new DtpException($"{nameof(DeleteInfoRecords)}: Unknown error occurred");
            }
        }
    }

    /// <inheritdoc />
    public void DeleteAlertRecords()
    {
        // Same call and status handling as DeleteInfoRecords, applied to the alert records.
        ManagementBaseObject outParams = _iqLogInst.InvokeMethod(DeleteAlertRecordsMethod, null!, null!);

        if (!int.TryParse(outParams["Status"].ToString(), out int status))
        {
            throw new DtpException($"{nameof(DeleteAlertRecords)}: Could not parse status while invoking {DeleteAlertRecordsMethod}");
        }

        if (status != 0)
        {
            if (status == 1)
            {
                throw new DtpException($"{nameof(DeleteAlertRecords)}: Deleting Info Records resulted in an error");
            }
            else
            {
                throw new DtpException($"{nameof(DeleteAlertRecords)}: Unknown error occurred");
            }
        }
    }

    /// <summary>
    /// WMI namespace, class and method names that every call in this class depends on; they must
    /// match the names the WMI class exposes.
    /// </summary>
    private const string BiosIqNamespace = @"root\dcim\sysman\iq";
    private const string BiosIqLogClass = @"BIQLOG";
    private const string GetInfoInstancesMethod = @"GetInfoInstanceData";
    private const string GetInfoCountMethod = @"GetInfoInstanceCount";
    private const string GetAlertInstancesMethod = @"GetAlertInstanceData";
    private const string GetAlertCountMethod = @"GetAlertInstanceCount";
    private const string DeleteInfoRecordsMethod = @"DeleteAllInfoInstances";
    private const string DeleteAlertRecordsMethod = @"DeleteAllAlertInstances";
    /// <summary>
    /// Set once in the constructor and never null afterwards, since construction throws when no
    /// instance is found.
    /// </summary>
    private readonly ManagementObject _iqLogInst;
}
