using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Interface for calling System Diagnostics A3 SMI with StandardInterface.
/// </summary>
public  interface IA3Caller
{
    /// <summary>
    /// Executes SMI Systemcall.
    /// Public method used when manual STANDARD_INTERFACE is needed.
    /// </summary>
    /// <param name="regs">STANDARD_INTERFACE</param>
    public void ExecSmi(ref Regs regs);

    /// <summary>
    /// Send A3 Systemcall.
    /// </summary>
    /// <param name="subCmd">CBArg1 Val</param>
    /// <param name="bl">Arg2</param>
    /// <param name="bh">Arg3</param>
    public void SendA3Cmd(byte subCmd, byte bl, byte bh);

    /// <summary>
    /// Send A3 Systemcall and returns result Values in Ax Bx.
    /// (ax 0x0000 (ACDIAGS_SUCCESS),Bx =Value)
    /// </summary>
    /// <param name="subCmd">CBArg1 Val</param>
    /// <param name="bl">Arg2</param>
    /// <param name="bh">Arg3</param>
    public (ushort Ax, ushort Bx) SendA3CmdRetAxBxVal(byte subCmd, byte bl, byte bh);

    /// <summary>
    /// Send A3 Systemcall and returns result value in bx.
    /// </summary>
    /// <param name="subCmd">CBArg1 Val</param>
    /// <param name="bl">Arg2</param>
    /// <param name="bh">Arg3</param>
    public ushort SendA3CmdRetVal(byte subCmd, byte bl, byte bh);

    /// <summary>
    /// Send A3 Systemcall and returns bytes from buffer.
    /// </summary>
    /// <param name="r">STANDARD_INTERFACE</param>
    /// <param name="buffSize">Buffer size to be returned</param>
    public byte[] SendA3WithRetBuff(ref Regs r, uint buffSize, bool diagBuffer);

    /// <summary>
    /// Send A3 Systemcall and returns bytes from buffer.
    /// </summary>
    /// <param name="r">STANDARD_INTERFACE</param>
    /// <param name="buffSize">Buffer size to be returned</param>
    public byte[] SendA3WithRetBuff(ref Regs r, uint buffSize);

    /// <summary>
    /// Whether the command being sent was success or not.
    /// Interpretes the AX (ACDIAGS_SUCCESS if successful)
    /// </summary>
    bool IsCommandSuccess(ushort ax);

    /// <summary>
    /// SMIEvent Handler
    /// </summary>
    public event EventHandler<SmiEventArgs> SmiOccurred;
}
