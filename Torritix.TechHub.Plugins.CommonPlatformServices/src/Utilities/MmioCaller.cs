using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

/// <summary>
/// Sends MMIO request buffers through the WMI VarCmd method and accepts a response only if its
/// SHA-256 digest matches.
/// </summary>
public class MmioCaller : IMmioCaller
{
  /// <summary>
  ///  The namespace for the MMIO WMI instance
  /// </summary>
  public const string MmioNamespace = "root/dcim/sysman/ecinterface";

  /// <summary>
  /// The class used to communicate through MMIO
  /// </summary>
  public const string MmioClass = "OpaqueAccess";

  /// <summary>
  /// The MMIO command/method to send/invoke
  /// </summary>
  private const string MmioMethod = "VarCmd";

  /// <summary>
  /// This is the WMI instance that will be used to invoke the MMIO command/method
  /// </summary>
  private readonly ManagementObject? _mmioInstance = null;

  /// <summary>
  /// The logger used to log the results
  /// </summary>
  private readonly IDtpLog _log;

  /// <summary>
  /// Serializes calls on the one shared WMI instance, so each invoke and its hash check run as one
  /// step.
  /// </summary>
  private readonly object _wmiLock = new object();

  /// <summary>
  /// Only the first OpaqueAccess instance is used. With ignoreNullWmiInstance, a missing instance
  /// or a WMI error is logged and the instance stays null; otherwise both throw DtpException.
  /// </summary>
  public MmioCaller(IDtpLog log, bool ignoreNullWmiInstance = false)
  {
    _log = log;

    try
    {
      _mmioInstance = new SmarterWmiHelper(MmioNamespace, MmioClass).Get()?.FirstOrDefault() ?? null;

      if (_mmioInstance == null)
      {
        if (ignoreNullWmiInstance)
        {
          _log.Debug($"{nameof(MmioCaller)}: No Mmio instances found");
        }
        else
        {
          throw new DtpException($"{nameof(MmioCaller)}: No Mmio instances found");
        }

      }
    }
    catch (ManagementException ex)
    {
      if (ignoreNullWmiInstance)
      {
        _log.Debug($"Wmi error occurred ({ex.Message})");
      }
      else
      {
        throw new DtpException($"Wmi error occurred ({ex.Message})");
      }
    }
  }

  /// <summary>
  /// Sends/invokes the MMIO command (VarCmd) using the provided request buffer.
  /// </summary>
  /// <param name="requestBuffer">The command to be invoked within the buffer</param>
  /// <exception cref="DtpException">Error occurred during the WMI function</exception>
  public MmioBuffer SendRequestBuffer(MmioBuffer requestBuffer)
  {
    try
    {
      lock (_wmiLock)
      {
        // Precondition: IsEcMmioWmiInstancePresent must be true. With a null instance this throws
        // NullReferenceException, which the catch below does not convert.
        var inParams = _mmioInstance!.GetMethodParameters(MmioMethod);

        byte[] bytes = requestBuffer.GetBytes();
        inParams["Var"] = bytes;
        inParams["VarLen"] = bytes.Length;

        var method = _mmioInstance.InvokeMethod(MmioMethod, inParams, null);

        // The response is parsed with the request's sub-command count, so the layout assumes the
        // reply carries as many sub-commands as were sent.
        MmioBuffer responseBuffer = new((byte[])method["Var"], requestBuffer.Data.SubCmds.Length, false);

        using SHA256 sha256Hash = SHA256.Create();
        // The digest covers the header bytes followed by the data bytes, in that order. Any
        // mismatch with the returned digest rejects the whole response.
        byte[] hashedMessage = (responseBuffer.Header.GetBytes().Concat(responseBuffer.Data.GetBytes()).ToArray());
        byte[] hashBytes = sha256Hash.ComputeHash(hashedMessage).ToArray();
        // Check hash is the length we know it needs to be
        if (hashBytes.Length > 32)
        {
          throw new DtpException("Generated hash is too large, expected 32 bytes (256 bit)");
        }
        if (!hashBytes.SequenceEqual(responseBuffer.Digest))
        {
          throw new DtpException("Generated hash does not match the hash within the response buffer");
        }

        return responseBuffer;
      }
    }
    catch (ManagementException ex)
    {
      throw new DtpException($"Wmi error occurred ({ex.Message})");
    }
  }

  /// <summary>
  /// States whether the MMIO WMI instance was returned when constructed
  /// </summary>
  public bool IsEcMmioWmiInstancePresent
  {
    get
    {
      return _mmioInstance is not null;
    }
  }
}
