/*
 * Holds a speed type, an integer speed and flags as plain public fields.
 */
using System.Runtime.CompilerServices;
using AMDDisplayLibrary;

#pragma warning disable 0169

namespace AMDDisplayLibrary
{
    public struct ADLFanSpeedValue
    {
	public FanControlSpeedType speedType;
	public int fanSpeed;
	public FanControlFlag flags;   
    }
}
