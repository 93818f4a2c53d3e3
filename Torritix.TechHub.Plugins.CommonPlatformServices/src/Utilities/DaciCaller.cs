using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

/// <summary>
///     The caller class for making DACI calls
/// </summary>
internal class DaciCaller : IDaciCaller
{
    /// <summary>How many bytes of data minimum needed to form a proper mailbox.</summary>
    private const int MinimumInterfaceBufferSize = 36;

    /// <summary>Mail box vender information data length</summary>
    private const int WmiDescriptorVendorLength = 4;

    /// <summary>Mail box signature length</summary>
    private const int WmiDescriptorSignatureLength = 4;

    /// <summary>The valid vendor signature</summary>
    private const string WmiDescriptorValidVendorSignature = "TORRITIX";

    /// <summary>The valid object signature</summary>
    private const string WmiDescriptorValidObjectSignature = " WMI";

    /// <summary>The namespace</summary>
    private const string WmiNamespace = "root/wmi";

    /// <summary>The bias class name</summary>
    private const string WmiClassNameBdat = "BDat";

    /// <summary>The bfn class name</summary>
    private const string WmiClassNameBfn = "BFn";

    /// <summary>The Query class name</summary>
    private const string WmiClassNameWmiQuery = "WMI_Query";

    /// <summary>The DoBFn method name</summary>
    private const string WmiBfnMethodDobfn = "DoBFn";

    /// <summary>The bytes property name</summary>
    private const string WmiPropertyNameBytes = "Bytes";

    /// <summary>The data property name</summary>
    private const string WmiPropertyNameData = "Data";

    /// <summary>The qdata property name</summary>
    private const string WmiPropertyNameQdata = "QDATA";

    /// <summary>
    /// Get Object searcher
    /// </summary>
    /// <param name="className">Class Name</param>
    /// <returns></returns>
    public ManagementObjectSearcher GetObjectSearcher(string className)
    {
        // EnsureLocatable makes each returned object carry its full path, so methods can later be
        // invoked on the objects this searcher yields.
        return new ManagementObjectSearcher(new ManagementScope(WmiNamespace), new SelectQuery(className))
        {
           Options = new System.Management.EnumerationOptions {EnsureLocatable = true}
        };
    }

    /// <summary>
    ///     Performs the initialize operation in Abridged mode (returns Mailbox descriptor)
    /// </summary>
    /// <returns>A <see cref="WmiDescriptor" />.</returns>
    /// <exception cref="DtpException"> If the descriptor data does not exist or there are problems with the data</exception>
    public WmiDescriptor Initialize()
    {
        // Any failure below, including the "no descriptor" case, is rethrown wrapped as a
        // permissions problem, so callers only ever see DtpException from here.
        try
        {
            using (var searcher = GetObjectSearcher(WmiClassNameWmiQuery))
            {
                using var items = new DisposableEnumerable<ManagementObject>(searcher.Get().OfType<ManagementObject>());
                foreach (var query in items)
                {
                    // Each WMI_Query instance exposes its payload as the Bytes array of the
                    // embedded QDATA object.
                    var bytes = (byte[])((ManagementBaseObject)query[WmiPropertyNameQdata])[WmiPropertyNameBytes];
                    // Entries too short to map onto the descriptor struct are skipped rather than
                    // treated as an error.
                    if ((bytes == null) || (bytes.Length < Marshal.SizeOf(typeof(WmiDescriptorStruct))))
                    {
                        continue; //data not valid
                    }

                    // A zero buffer length means the entry cannot carry a mailbox, so it is
                    // skipped.
                    var data = ByteMapper.BytesToStruct<WmiDescriptorStruct>(bytes, 0);
                    if (data.WmiBufferLength == 0)
                    {
                        continue; //data not valid
                    }

                    // The signature is a four-byte integer, so it is turned back into its bytes
                    // and decoded with the default encoding before comparing.
                    var vendor = System.Text.Encoding.Default.GetString(System.BitConverter.GetBytes(data.VendorSignature));
                    // The vendor signature constant is longer than four characters, so this
                    // compare succeeds only if the integer field decodes to that full text.
                    if (vendor.CompareTo(WmiDescriptorValidVendorSignature) != 0)
                    {
                        continue; //data not valid
                    }

                    var signature = System.Text.Encoding.Default.GetString(System.BitConverter.GetBytes(data.ObjectSignature));
                    if (signature.CompareTo(WmiDescriptorValidObjectSignature) != 0)
                    {
                        continue; //data not valid
                    }

                    // The first entry passing every check wins; later entries are never looked at.
                    var descriptor = new WmiDescriptor
                    {
                        Vendor = vendor,
                        Signature = signature,
                        Version = (int)data.WmiInterfaceVersion,
                        BufferLength = (int)data.WmiBufferLength,
                        IsInitialized = true
                    };

                    return descriptor;
                }

                // Reached only when no entry passes the checks, and then rewrapped by the catch
                // below.
                throw new DtpException("Unable to get SMBIOS WMI descriptor");
            }
        }
        catch (Exception e)
        {
            throw new DtpException("Possible problem with user permissions", e);
        }
    }

    /// <summary>
    ///     Performs the build buffer operation
    /// </summary>
    /// <param name="wmi">The wmi.</param>
    /// <param name="standardInterface">The standard interface.</param>
    /// <param name="isReturnBufferRequired">Whether the returned buffer is required or not.</param>
    /// <returns>
    ///     A byte[].
    /// </returns>
    public byte[] BuildBuffer(WmiDescriptor wmi, DaCallStandardInterface standardInterface, bool isReturnBufferRequired)
    {
        return BuildBuffer(wmi, standardInterface, [], isReturnBufferRequired);
    }

    /// <summary>
    ///     Performs the build buffer operation
    /// </summary>
    /// <param name="wmi">The wmi.</param>
    /// <param name="standardInterface">The standard interface.</param>
    /// <param name="initialBuffer">Buffer containing the data to be sent to host.</param>
    /// <param name="isReturnBufferRequired">Whether the returned buffer is required or not.</param>
    /// <returns>
    ///     A byte[].
    /// </returns>
    public byte[] BuildBuffer(WmiDescriptor wmi, DaCallStandardInterface standardInterface, byte[] initialBuffer, bool isReturnBufferRequired)
    {
        // The whole mailbox is exactly the descriptor's buffer length; interface bytes come first,
        // then the data area.
        var size = (uint)wmi.BufferLength;
        var intfSize = (uint)Marshal.SizeOf(typeof(DaCallStandardInterface));

        // bufferLength is calculated based on size of the return buffer required.
        var bufferLength = (!isReturnBufferRequired && (initialBuffer == null || initialBuffer.Length == 0)) ? 0 : size - intfSize - WmiDescriptorVendorLength;

        // bufferLength is unsigned, so this branch can never be taken; a size smaller than the
        // interface plus four bytes wraps around to a huge value instead.
        if (bufferLength < 0)
        {
            throw new System.InvalidOperationException("The DACI output buffer cannot be constructed as the available size is < 0");
        }

        // if initialBuffer is not null or empty then assert whether it can fit in the output buffer of given size.
        if (initialBuffer != null && initialBuffer.Length > bufferLength)
        {
            throw new System.ArgumentException($"The initial buffer of length {initialBuffer.Length} cannot fit into the output buffer of size {bufferLength}");
        }

        // Data starts right after the interface struct.
        uint offset = intfSize;

        standardInterface.BLength = bufferLength;

        // SS_ERR_NO_ERROR = -3: indicates no error
        standardInterface.cbRes1 = DaciErrorCodeEnum.NoError;

        // Bytes past the interface stay zero when no data area is written.
        var buffer = new byte[size];

        // Write the hardcoded data from the standard interface first
        var intfBytes = ByteMapper.StructToBytes(standardInterface);
        System.Buffer.BlockCopy(intfBytes, 0, buffer, 0, intfBytes.Length);

        if (standardInterface.BLength != 0)
        {
            // The data area is first filled with the output template, then the start of it is
            // overwritten with the caller's bytes; the rest keeps the template.
            var outputBuffer = WmiUtils.GetOutputBuffer((int)bufferLength);
            System.Buffer.BlockCopy(outputBuffer, 0, buffer, (int)offset, outputBuffer.Length);

            // overwrite buffer with intial data.
            if (initialBuffer != null)
            {
                System.Buffer.BlockCopy(initialBuffer, 0, buffer, (int)offset, initialBuffer.Length);
            }
        }
        return buffer;
    }

    /// <summary>
    ///     Performs the exec da command operation
    /// </summary>
    /// <param name="descriptor">The wmi descriptor to use for the command exec.</param>
    /// <param name="buffer">The buffer.</param>
    /// <returns>
    ///     A bool.
    /// </returns>
    /// <exception cref="DtpException"> If there are permissions problem with the rights required</exception>
    public bool ExecDACommand(WmiDescriptor descriptor, ref byte[] buffer)
    {
        // Each check returns false instead of throwing, so callers cannot tell a bad argument from
        // a failed call.
        if (null == descriptor)
        {
            return false;
        }

        if (!descriptor.IsInitialized)
        {
            return false;
        }

        if (descriptor.BufferLength < MinimumInterfaceBufferSize)
        {
            return false;
        }

        // setup master buffer
        if (null == buffer)
        {
            return false;
        }

        if (buffer.Length < MinimumInterfaceBufferSize)
        {
            return false;
        }

        // The mailbox must match the descriptor's length exactly; build it with BuildBuffer using
        // the same descriptor.
        if (buffer.Length != descriptor.BufferLength)
        {
            return false;
        }

        var result = false;

        try
        {
            // The mailbox is wrapped in a new BDat instance and passed as the Data argument of
            // DoBFn.
            using (var klass = new ManagementClass(WmiNamespace, WmiClassNameBdat, null))
            {
                using (var classInstance = klass.CreateInstance())
                {
                    classInstance!.SetPropertyValue(WmiPropertyNameBytes, buffer);

                    using var searcher = GetObjectSearcher(WmiClassNameBfn);
                    using var items = new DisposableEnumerable<ManagementObject>(searcher.Get().OfType<ManagementObject>());
                    // Only the first BFn object is used; if none exist the result stays false and
                    // the buffer is unchanged.
                    foreach (var wmiObj in items) //really just getting the first item in the collection
                    {
                        var parameters = wmiObj.GetMethodParameters(WmiBfnMethodDobfn);
                        parameters[WmiPropertyNameData] = classInstance;
                        using var mo = (ManagementBaseObject)wmiObj.InvokeMethod(WmiBfnMethodDobfn, parameters, null)!.Properties[WmiPropertyNameData]!.Value!;

                        // The caller's buffer reference is replaced with the returned bytes, which
                        // may differ in length from what was sent.
                        buffer = (byte[])mo[WmiPropertyNameBytes]!;
                        result = true;
                        break; //only need the first one.
                    }
                }
            }
        }
        catch (Exception e)
        {
            // The inner exception is folded into the message text, not kept as InnerException.
            throw new DtpException($"Error: Possible problem with user permissions. Exception = {e}");
        }

        return result;
    }
}
