/*
 * Reads a 32-bit or a 64-bit CPU MMIO value at an int offset.
 */
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
   public interface ICpuMmioCaller
    {
        int ReadCpuMmio32(int offset);
        Int64 ReadCpuMmio64(int offset);
    }
}
