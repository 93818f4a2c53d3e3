/*
 * Finds the boot partition by disk and partition number and makes it reachable at a local
 * directory through a directory symbolic link to its \\?\GLOBALROOT\Device\HarddiskN\partitionM
 * path. SymlnkBroker.MkEspLnk tries the storage WMI class MSFT_Partition first. It looks for a
 * partition with IsSystem set, and failing that, one holding known boot files with a matching GPT
 * type. Only then does it fall back to the first Bootable entry of Win32_DiskPartition.
 * PartitionHelper wraps this as mount and unmount calls, and WinAPI holds the kernel32 imports
 * used for the file probe and the link.
 */
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

/// <summary>
/// Disk and partition numbers of a found partition. Both start at Invalid_Index (-1) until a search
/// fills them. PartInd is 1-based so it fits the partition{1} part of the GLOBALROOT path.
/// </summary>
public record PartitionPos
{
  public const int Invalid_Index = -1;
  public int DiskInd { get; set; } = Invalid_Index;
  public int PartInd { get; set; } = Invalid_Index;

  public override string ToString()
  {
    return $"PartitionPos {{disk: {DiskInd}, part: {PartInd}}}";
  }
}

/// <summary>
/// Mounting creates a symbolic link at the mount point and unmounting deletes it. Callers must pass
/// the same path to both.
/// </summary>
public class PartitionHelper(IDtpLog log)
{
  private readonly IDtpLog _log = log;
  /// <summary>
  /// Builds a new SymlnkBroker on each call, so no partition position is cached between mounts. The
  /// link is created at mountpoint itself, and its parent directory is created if needed.
  /// </summary>
  public void MountEsp(string mountpoint)
  {
    SymlnkBroker symlinkBroker = new(_log);

    symlinkBroker.MkEspLnk(mountpoint);
  }

  public void UnmountEsp(string mountpoint)
  {
    RemoveMpDir(mountpoint);
  }
  /// <summary>
  /// Deletes the mount point only if Directory.Exists reports it, so a missing path is a no-op. The
  /// delete is non-recursive and removes only the entry at mountpoint.
  /// </summary>
  public void RemoveMpDir(string mountpoint)
  {
    if (Directory.Exists(mountpoint))
    {
      Directory.Delete(mountpoint);
    }
  }
}

public class SymlnkBroker(IDtpLog log)
{
  private readonly IDtpLog _log = log;

  /// <summary>
  /// Last-resort lookup that returns the first partition Win32_DiskPartition reports as Bootable.
  /// Any exception is logged and yields null.
  /// </summary>
  private PartitionPos? GetESPParPosByWin32()
  {
    try
    {
      using var devices = new SmarterWmiHelper2(@"root\cimv2", "Win32_DiskPartition").Get();

      foreach (var device in devices)
      {
        if (device.GetValueOrDefault<bool>("Bootable", false))
        {
          PartitionPos pos = new();
          // Missing DiskIndex or Index values default to 0. A missing Index therefore becomes
          // partition 1 after the +1 below.
          pos.DiskInd = (int)device.GetValueOrDefault<uint>("DiskIndex", 0);
          //The Partition Index from WIN32 WMI Class is 0 Based, converting to a 1 based positioning.
          pos.PartInd = (int)device.GetValueOrDefault<uint>("Index", 0) + 1;
          return pos;
        }
      }

    }
    catch (Exception ex)
    {
      _log.Error(ex, "Exception occurs while GetESPParPosByWin32");

    }

    return null;
  }

  /// <summary>
  /// Tries FindSystemPart and then FindEspByFiles, and logs an error only when both return null.
  /// </summary>
  private PartitionPos? GetESPParPosByMSFT()
  {
    PartitionPos? pos;

    if (null == (pos = this.FindSystemPart()))
    {
      if (null == (pos = this.FindEspByFiles()))
      {
        this._log.Error("ESP not found by GetESPParPosByMSFT");

        return null;
      }
    }
    return pos;
  }

  /// <summary>
  /// Returns the first MSFT_Partition whose MbrType is 0 and whose IsSystem is true.
  /// PartitionNumber is already 1-based here, so no adjustment is made.
  /// </summary>
  public PartitionPos? FindSystemPart()
  {
    using var devices = new SmarterWmiHelper2(@"ROOT\Microsoft\Windows\Storage", "MSFT_Partition").Get();

    try
    {
      foreach (var device in devices)
      {
        if (0 == device.GetValueOrDefault<int>("MbrType", 0)&&
          device.GetValueOrDefault<bool>("IsSystem", false))
        {
          PartitionPos pos = new();
          pos.DiskInd = (int)device.GetValueOrDefault<uint>("DiskNumber", 0);
          pos.PartInd = (int)device.GetValueOrDefault<uint>("PartitionNumber", 0);
          return pos;
        }

      }
    }
    catch (Exception ex)
    {
      _log.Error(ex, "Exception occurs while FindSystemPart");
    }
    return null;
  }

  public PartitionPos? FindEspByFiles()
  {
    // Passed as the GPT type that a file match must also carry in FindCompByFiles.
    var gptType = new Guid("c12a7328-f81f-11d2-ba4b-00a0c93ec93b");

    List<string> files;

    // Only the first file differs by OS architecture. A partition matches only if all three files
    // exist on it.
    if (OSArchitecture.GetOSArchitecture() == Architecture.Arm64)
    {
      files = new List<string> { @"EFI\Boot\bootaa64.efi", @"EFI\Microsoft\Boot\bootmgr.efi", @"EFI\Microsoft\Boot\BCD" };
    }
    else
    {
      files = new List<string> { @"EFI\Boot\bootx64.efi", @"EFI\Microsoft\Boot\bootmgr.efi", @"EFI\Microsoft\Boot\BCD" };
    }

    return this.FindCompByFiles(files, gptType);
  }

  /// <summary>
  /// Walks every MSFT_Partition and returns the first one on which every path in paths exists,
  /// checked through its GLOBALROOT device path. If gptType is Guid.Empty, a file match is enough.
  /// Otherwise the partition's GptType string must also equal the braced GUID, ignoring case. A
  /// file match with the wrong type is logged and the search goes on. An empty paths list matches
  /// the first partition enumerated, and exceptions are logged and yield null.
  /// </summary>
  public PartitionPos? FindCompByFiles(List<string> paths, Guid gptType)
  {
    // Wraps the GUID in braces, for example {c12a7328-f81f-11d2-ba4b-00a0c93ec93b}, to match how
    // GptType is compared below. It returns null for Guid.Empty, which switches the search to a
    // match by files alone.
    string? GetGuidStr(Guid guid)
    {
      if (!Guid.Empty.Equals(guid))
      {
        return "{" + guid.ToString() + "}";
      }
      return null;
    }

    // Probes existence with FindFirstFile rather than File.Exists, so GLOBALROOT device paths
    // work. Any valid find handle means the file exists, and the finally block closes that handle.
    bool IsTargetExist(string target)
    {
      if (String.IsNullOrEmpty(target))
      {
        return false;
      }
      WinAPI.WIN32_FIND_DATA findData = new();
      IntPtr findHandle = WinAPI.FindFirstFile(target, out findData);
      if (findHandle == WinAPI.INVALID_HANDLE_VALUE)
      {
        return false;
      }
      try
      {
        return true;
      }
      finally
      {
        WinAPI.FindClose(findHandle);
      }
    }

    const string FMT_DDP = "\\\\?\\GLOBALROOT\\Device\\Harddisk{0}\\partition{1}\\{2}";
    string? guidStr = GetGuidStr(gptType);

    _log.Trace("FindCompByFiles enter gptType:" + guidStr);
    using var devices = new SmarterWmiHelper2(@"ROOT\Microsoft\Windows\Storage", "MSFT_Partition").Get();


    try
    {
      foreach (var device in devices)
      {
        bool bAllPathExist = true;
        uint di = device.GetValueOrDefault<uint>("DiskNumber", 0);
        uint pi = device.GetValueOrDefault<uint>("PartitionNumber", 0);
        foreach (var path in paths)
        {
          // For example, disk 0, partition 1 and EFI\Boot\bootx64.efi give
          // \\?\GLOBALROOT\Device\Harddisk0\partition1\EFI\Boot\bootx64.efi.
          var target = String.Format(FMT_DDP, di, pi, path);
          if (false == IsTargetExist(target))
          {
            bAllPathExist = false;
            break;
          }
        }
        if (bAllPathExist)
        {
          if (String.IsNullOrWhiteSpace(guidStr))
          {
            _log.Trace("FindCompByFiles matched by files only");
            return new PartitionPos { DiskInd = (int)di, PartInd = (int)pi };
          }
          else
          {
            var gptStr = device.GetValueOrDefault<string>("GptType", null);
            if (guidStr.Equals(gptStr, StringComparison.InvariantCultureIgnoreCase))
            {
              _log.Trace("FindCompByFiles matched by both files and GptType(" + guidStr + ")");
              return new PartitionPos { DiskInd = (int)di, PartInd = (int)pi };
            }
            else
            {
              _log.Error($"{nameof(FindCompByFiles)} matched by files but GptType not matched. Value: {gptStr} but expect {guidStr}");

            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      _log.Error(ex, "Exception occurs while FindCompByFiles");
    }
    return null;
  }

  /// <summary>
  /// Resolves the partition through the MSFT lookups and then the Win32 fallback, and links
  /// mountpoint to that partition's root. If no partition is found, it only logs an error, so
  /// callers must check the link themselves. A failure inside Mksymlnk throws out of this method.
  /// </summary>
  public void MkEspLnk(string mountpoint)
  {
    PartitionPos? pos;

    if (null == (pos = this.GetESPParPosByMSFT()))
    {
      _log.Debug("GetESPParPosByMSFT failed, try GetESPParPosByWin32.");
      pos = this.GetESPParPosByWin32();
    }
    if (null != pos)
    {
      _log.Debug("GetESPParPosByWin32 successfully.");
      this.Mksymlnk(pos, mountpoint);
      _log.Debug("MkEspLnk successfully.");
    }
    else
    {
      _log.Error("MkEspLnk failed.");

    }
  }

  /// <summary>
  /// Returns silently when pos is null or accessPath is empty. When targetFileRelativePath is null,
  /// the formatted target ends in a backslash, which points the link at the partition root.
  /// </summary>
  public void Mksymlnk(PartitionPos pos, string accessPath, string? targetFileRelativePath = null, bool isDirectory = true)
  {
    const string FMT_DDP = "\\\\?\\GLOBALROOT\\Device\\Harddisk{0}\\partition{1}\\{2}";
    if (null == pos || String.IsNullOrEmpty(accessPath))
    {
      return;
    }
    var symTarget = String.Format(FMT_DDP, pos.DiskInd, pos.PartInd, targetFileRelativePath);//该路径可以访问ESP中的文件
    WinAPI.SymLnkType ty = isDirectory ? WinAPI.SymLnkType.SYMBOLIC_LINK_FLAG_DIRECTORY : WinAPI.SymLnkType.SYMBOLIC_LINK_FLAG_FILE;
    this.Mksymlnk(symTarget, accessPath, ty);
  }
  /// <summary>
  /// 
  /// </summary>
  /// <param name="globalrootPath">链接指向的目标。它可以是一个文件或目录路径</param>
  /// <param name="accessPath">新建的链接名或者快捷方式</param>
  /// <param name="ty">标识是文件符号链接还是目录符号链接</param>
  public void Mksymlnk(string globalrootPath, string accessPath, WinAPI.SymLnkType ty)
  {
    // The link itself is created at accessPath, so only its parent directory is ensured here. A
    // trailing separator is trimmed first so that GetParent returns the real parent and not
    // accessPath itself.
    if (!Directory.Exists(accessPath))
    {
      if (accessPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        accessPath = accessPath.TrimEnd(Path.DirectorySeparatorChar);
      }

      DirectoryInfo? diParent = Directory.GetParent(accessPath);
      if (diParent != null)
      {
        var parentDirectoryPath = diParent.FullName;
        if (!Directory.Exists(parentDirectoryPath))
        {
          Directory.CreateDirectory(parentDirectoryPath);
        }
      }

    }

    // Throws with the Win32 error number when the link cannot be created, for example when
    // something already exists at accessPath.
    if (!WinAPI.CreateSymbolicLink(accessPath, globalrootPath, ty))
    {
      throw new Exception("CreateSymbolicLink " + globalrootPath + " @ " + accessPath + " fail, errno=" + WinAPI.GetLastError());
    }
  }
}

/// <summary>
/// P/Invoke declarations for kernel32 functions used to probe files and create symbolic links.
/// </summary>
public static class WinAPI
{
  [DllImport("kernel32.dll", SetLastError = false)]
  [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
  public static extern int GetLastError();
  public enum SymLnkType
  {
    SYMBOLIC_LINK_FLAG_FILE = 0x0,
    SYMBOLIC_LINK_FLAG_DIRECTORY = 0x1
  };

  /// <summary>
  /// The Win32 function returns a one-byte BOOLEAN, hence the I1 return marshalling.
  /// </summary>
  [DllImport("kernel32.dll")]
  [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
  [return: MarshalAs(UnmanagedType.I1)]
  public static extern bool CreateSymbolicLink(
   string lpSymlinkFileName, // 新建的链接名或者快捷方式
   string lpTargetFileName, // 链接指向的目标。它可以是一个文件或目录路径
   SymLnkType dwFlags); // 标识是文件符号链接还是目录符号链接

  /// <summary>
  /// Sequential Unicode layout that mirrors the native find-data structure filled by FindFirstFile.
  /// Only the returned handle is used by this code.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct WIN32_FIND_DATA
  {
    public FileAttributes dwFileAttributes;

    public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
    public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
    public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;

    public uint nFileSizeHigh;
    public uint nFileSizeLow;

    public uint dwReserved0;
    public uint dwReserved1;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
    public string cFileName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ALTERNATE)]
    public string cAlternate;
  }

  /// <summary>
  /// Fixed character counts for the inline cFileName and cAlternate buffers.
  /// </summary>
  public const int MAX_PATH = 260;
  public const int MAX_ALTERNATE = 14;

  [DllImport("Kernel32.DLL")]
  [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
  public static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

  [DllImport("Kernel32.DLL", SetLastError = true)]
  [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
  public static extern bool FindClose(IntPtr hFindFile);
  /// <summary>
  /// FindFirstFile returns this value (-1) when no file matches the path.
  /// </summary>
  public static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
}
