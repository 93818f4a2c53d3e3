/*
 * Plain managed struct holding a flags value plus percent and RPM minimum and maximum integers.
 */
using System.Runtime.CompilerServices;
using AMDDisplayLibrary;

#pragma warning disable 0169

namespace AMDDisplayLibrary
{
    public struct ADLFanSpeedInfo
    {
	public FanControlSupport flags;
	public int minPercent;
	public int maxPercent;
	public int minRPM;
	public int maxRPM;   
    }
}
