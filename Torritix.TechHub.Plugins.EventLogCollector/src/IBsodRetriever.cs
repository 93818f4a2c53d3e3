/*
 * Contract for building BsodEvent records from dump file paths and for locating small memory dump
 * files.
 */
using System.Collections.Generic;
using System.IO;
using Torritix.TechHub.Datatypes;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

public interface IBsodRetriever
{
    BsodEvent GetBsodDataFromDump(string dumpFilePath);
    /// <summary>
    /// Overload that also takes a protobuf Timestamp for the bug check time.
    /// </summary>
    BsodEvent GetBsodDataFromDump(string dumpFilePath, Timestamp bugCheckTime);
    List<FileInfo> GetSmallMemoryDumpFiles();
    string GetKernelModeMemoryDumpSetting();
}
