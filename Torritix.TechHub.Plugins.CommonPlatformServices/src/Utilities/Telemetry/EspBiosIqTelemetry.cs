/*
 * Collects BIOS telemetry records that firmware leaves as JSON files on the boot partition.
 * FetchOffloadRecordsFromEsp links the partition under a caller-given directory via
 * PartitionHelper and parses each matching file into an EspOffloadedTelemetry keyed by file name.
 * It can delete each file after reading, and always unlinks and removes the directories it created
 * at the end. The registry overload decides deletion from a value under HKLM, then defers to the
 * boolean overload. The private drive-letter helpers drive diskpart.exe and parse its LIST VOLUME
 * table to find, assign or remove a letter for the FAT32 system volume.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.Telemetry;

public class EspBiosIqTelemetry : IEspBiosTelemetry
{
  private readonly IDtpLog _log;

  public EspBiosIqTelemetry(IDtpLog log)
  {
    _log = log;
  }

  public Dictionary<string, EspOffloadedTelemetry> FetchOffloadRecordsFromEsp(string mountUnder, string determinedBySubKey, string subKeyDeleteAfterReading)
  {
    // Deletion is the default: it happens when the key is missing, when the value is missing, or
    // when the value is anything but an integer 0. Only a DWORD of 0 keeps the files.
    bool DeleteEspTelemetryAfterReading()
    {
      using var hKeyPersiDataServiceOverrides = Registry.LocalMachine.OpenSubKey(determinedBySubKey);
      return hKeyPersiDataServiceOverrides == null ||
        (hKeyPersiDataServiceOverrides?.GetValue(subKeyDeleteAfterReading) as int?) != 0;
    }

    return this.FetchOffloadRecordsFromEsp(mountUnder, DeleteEspTelemetryAfterReading());
  }

  public Dictionary<string, EspOffloadedTelemetry> FetchOffloadRecordsFromEsp(string mountUnder, bool deletionAfterReading)
  {
    Dictionary<string, EspOffloadedTelemetry> result = new Dictionary<string, EspOffloadedTelemetry>();

    // With mountUnder C:\tmp, this gives C:\tmp\mount\ and the link path C:\tmp\mount\esp.
    string espMountUnder = Path.Combine(mountUnder, @"mount\");
    string espMountPoint = Path.Combine(espMountUnder, "esp");

    PartitionHelper ph = new(this._log);
    try
    {
      // Only the parent is created. MountEsp creates the link at espMountPoint itself, which must
      // not already exist.
      Directory.CreateDirectory(espMountUnder);
      ph.MountEsp(espMountPoint);

      string espRecordPath = Path.Combine(espMountPoint, @"EFI\Torritix\BiosTelemetry");
      DirectoryInfo dirInfo = new(espRecordPath);
      // Also reached when MkEspLnk found no partition, since it only logs. The outer catch then
      // logs and an empty dictionary is returned.
      if (!dirInfo.Exists)
      {
        throw new DtpException(espRecordPath + " did not exist");
      }

      foreach (FileInfo fInfo in dirInfo.GetFiles())
      {
        try
        {
          // Files whose names lack Bios_Telemetry are skipped, as is any name already in result.
          if (!fInfo.Name.Contains("Bios_Telemetry") || result.ContainsKey(fInfo.Name))
          {
            continue;
          }

          using JsonDocument j = JsonDocument.Parse(File.ReadAllText(fInfo.FullName, new ASCIIEncoding()).Replace("\0", ""));
          {
            var root = j.RootElement;
            string uefiTime = root.GetProperty("UefiTime").GetString()!;
            // NumberOfRecords is read as a JSON string and converted. The count must equal the
            // TelemetryRecords array length, or the file is rejected.
            uint recordsCount = Convert.ToUInt32(root.GetProperty("NumberOfRecords").GetString());
            var recordsData = root.GetProperty("TelemetryRecords");
            if (recordsCount != recordsData.GetArrayLength())
            {
              throw new DtpException("ESP Record File has been tampered with");
            }

            List<string> rawData = new List<string>();
            for (int i = 0; i < recordsCount; ++i)
            {
              rawData.Add(recordsData[i].ToString());
            }

            // Throws, and so skips the file, if SystemId or ServiceTag is missing. It also throws
            // if UefiTime does not exactly match yyyy/MM/dd HH:mm:ss, for example 2024/01/31
            // 13:05:00.
            EspOffloadedTelemetry ret = new(fInfo.Name, recordsCount, root.GetProperty("SystemId").GetString()!,
              root.GetProperty("ServiceTag").GetString()!,
              DateTime.ParseExact(uefiTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture), rawData);

            result.Add(fInfo.Name, ret);
            // A file is deleted only after it parsed fully and was added. Files rejected in this
            // loop are logged by the inner catch and left in place.
            if (deletionAfterReading)
            {
              this._log?.Info($"Delete file {fInfo.Name} after reading");
              fInfo.Delete();
            }
          }
        }
        catch (Exception ex)
        {
          this._log?.Error($"Failure during {nameof(this.FetchOffloadRecordsFromEsp)}").Debug(ex);
        }
      }
    }
    catch (Exception ex)
    {
      this._log?.Error($"Failure during {nameof(this.FetchOffloadRecordsFromEsp)}").Debug(ex);
    }
    finally
    {
      // Runs even after a failure. Both directory deletes are non-recursive, so they fail, and are
      // only logged, if anything else remains in mountUnder or its mount folder.
      ph.UnmountEsp(espMountPoint);
      if (Directory.Exists(espMountUnder))
      {
        try
        {
          Directory.Delete(espMountUnder);
          Directory.Delete(mountUnder);
        }
        catch (Exception ex)
        {
          this._log?.Error($"Directory deleting failed with during {nameof(this.FetchOffloadRecordsFromEsp)}").Debug(ex);
        }
      }
    }
    return result;
  }

  /// <summary>
  /// Finds the FAT32 system volume and returns its existing drive letter with newMounted false.
  /// Otherwise it assigns an automatic letter and returns that letter with newMounted true. It
  /// throws DtpException if the volume or the assignment cannot be found.
  /// </summary>
  private (char mountedDrive, bool newMounted) MountEsp()
  {
    // Probe the physical boot order to mount the correct ESP partition
    if (!GetEspVolumeName(out var espVolumeName))
    {
      throw new DtpException($"Failure in {nameof(GetEspVolumeName)} while MountEsp");
    }

    // The ESP Volume already mounted
    if (TryGetEspDriveLetter(out var espDriveLetter))
    {
      return (espDriveLetter, false);
    }

    // Mount ESP with Auto Drive Letter
    if (!AssignDriveLetter(espVolumeName, ' '))
    {
      throw new DtpException($"Failure in {nameof(AssignDriveLetter)} while MountEsp");
    }

    // Fetch the drive letter for ESP
    return (GetEspDriveLetter(), true);
  }

  /// <summary>
  /// Removes the system volume's drive letter when the volume is found. Failures are ignored.
  /// </summary>
  private void UnmountEsp()
  {
    // Probe the physical boot order to unmount the correct ESP partition
    if (GetEspVolumeName(out var espVolumeName))
    {
      RemoveEspDriveLetter(espVolumeName);
    }
  }

  /// <summary>
  /// Writes each command and then exit to diskpart's standard input and waits for it to end. It
  /// reports success as exit code 0. The returned reader holds diskpart's output for the caller to
  /// parse, and any exception comes back wrapped in DtpException.
  /// </summary>
  private bool RunDiskPartProcess(string[] commands, out StreamReader output)
  {
    try
    {
      var psi = new ProcessStartInfo
      {
        FileName = Path.Combine(Environment.SystemDirectory, "diskpart.exe"),
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardInput = true
      };

      var process = Process.Start(psi);
      using (var sw = process.StandardInput)
      {
        foreach (var cmd in commands)
        {
          sw.WriteLine(cmd);
        }

        sw.WriteLine("exit");
        process.WaitForExit();

        output = process.StandardOutput;
        return process.ExitCode == 0;
      }
    }
    catch (Exception ex)
    {
      throw new DtpException($"Failure during {nameof(RunDiskPartProcess)}", ex);
    }
  }

  /// <summary>
  /// Scans the uppercased LIST VOLUME lines for the first one containing both FAT32 and SYSTEM.
  /// </summary>
  private bool GetEspVolumeName(out string volumeName)
  {
    volumeName = null;
    if (RunDiskPartProcess(new[] { "LIST VOLUME" }, out StreamReader output))
    {
      string line = output.ReadLine()?.ToUpper();
      while (line != null)
      {
        if (line.Contains("FAT32") && line.Contains("SYSTEM"))
        {
          string[] volumeDetails = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          // The first two tokens form the diskpart volume name, for example VOLUME 2, which is
          // later used in SELECT VOLUME 2.
          volumeName = string.Join(" ", new string[] { volumeDetails[0], volumeDetails[1] });
          return true;
        }
        line = output.ReadLine()?.ToUpper();
      }
    }
    return false;
  }

  /// <summary>
  /// A space for driveLetter sends a plain ASSIGN so that diskpart picks the letter. REMOVE runs
  /// first to clear any existing letter. Success requires both a zero exit code and diskpart's
  /// success text in the output.
  /// </summary>
  private bool AssignDriveLetter(string volumeName, char driveLetter = ' ')
  {
    if (string.IsNullOrWhiteSpace(volumeName))
    {
      return false;
    }

    string modifiedLetter = driveLetter == ' ' ? "ASSIGN" : $"ASSIGN LETTER={driveLetter}";
    string[] commands = new string[] { "SELECT " + volumeName, "REMOVE", modifiedLetter };

    if (RunDiskPartProcess(commands, out StreamReader output))
    {
      if (output.ReadToEnd().Contains("DiskPart successfully assigned"))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Success requires diskpart's removal message, not just a zero exit code.
  /// </summary>
  private bool RemoveEspDriveLetter(string volumeName)
  {
    if (string.IsNullOrWhiteSpace(volumeName))
    {
      return false;
    }

    string[] commands = new string[] { "SELECT " + volumeName, "REMOVE" };

    if (RunDiskPartProcess(commands, out StreamReader output))
    {
      if (output.ReadToEnd().Contains("DiskPart successfully removed the drive letter or mount point"))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Turns the DtpException from GetEspDriveLetter, or from diskpart itself, into false with a
  /// space as the letter.
  /// </summary>
  private bool TryGetEspDriveLetter(out char driveLetter)
  {
    try
    {
      driveLetter = GetEspDriveLetter();
      return true;
    }
    catch (DtpException)
    {
      driveLetter = ' ';
      return false;
    }
  }

  /// <summary>
  /// Parses the first FAT32 system line of LIST VOLUME. A letter column pushes FAT32 to token 3
  /// when the volume has no label, or to token 4 when it has one. Token 2 is then the letter.
  /// </summary>
  private char GetEspDriveLetter()
  {
    if (RunDiskPartProcess(new[] { "LIST VOLUME" }, out StreamReader output))
    {
      string line = output.ReadLine()?.ToUpper();
      while (line != null)
      {
        if (line.Contains("FAT32") && line.Contains("SYSTEM"))
        {
          string[] volumeDetails = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          if (volumeDetails[3].Equals("FAT32") || volumeDetails[4].Equals("FAT32"))
          {
            return volumeDetails[2].ToCharArray()[0];
          }
          else if (volumeDetails[2].Equals("FAT32") || volumeDetails[3].Equals("FAT32"))
          {
            // FAT32 at token 2 means the volume has no letter. The scan stops and the method
            // throws.
            break;
          }
        }
        line = output.ReadLine()?.ToUpper();
      }
    }
    throw new DtpException("Failure in fetching Esp Drive Letter");
  }

}
