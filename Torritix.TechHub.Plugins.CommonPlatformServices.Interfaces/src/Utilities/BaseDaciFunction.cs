using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
/// <summary>
/// Base DACI function to be inherited.
/// </summary>
public abstract class BaseDaciFunction : IBaseDaciFunction
{
    /// <summary>
    /// Gets the DACI interface object used to call WMI.
    /// </summary>
    public DaCallStandardInterface StandardInterface { get; private set; }

    /// <summary>
    /// Gets the size of the DACI standard interface object.
    /// </summary>
    public static uint DaciInterfaceSize => (uint)Marshal.SizeOf(typeof(DaCallStandardInterface));

    /// <summary>
    /// Gets a value indicating whether a return buffer is required. This is
    /// depending on the DACI call/API. If true,
    /// the return buffer will need to be set in 
    /// the arguments passed to the function prior
    /// to calling GetResult - this is indicated by cbArg2. Otherwise, the
    /// return value is an integer encoded in cbArg1.
    /// </summary>
    public abstract bool IsReturnBufferRequired { get; }

    /// <summary>
    /// Sets the standard interface parameters used to make DACI call(s).
    /// </summary>
    /// <param name="parameters">
    /// The standard interface parameters used to make DACI call(s).
    /// </param>
    public abstract void SetParameters(IBaseDaciParameters parameters);

    /// <summary>
    /// Retrieves the DACI API call result based on the specified standard interface.
    /// </summary>
    /// <param name="standardInterface">
    /// The standard interface holding the values returned by the DACI call.
    /// </param>
    public abstract IBaseDaciResult GetResult(DaCallStandardInterface standardInterface);

    /// <summary>
    /// Sets the DACI parameters.
    /// </summary>
    protected void SetDaciParameters(ushort @class,
                                     ushort select,
                                     uint arg1,
                                     uint arg2,
                                     uint arg3,
                                     uint arg4,
                                     DaCbArgAttributeEnum argAttribute = DaCbArgAttributeEnum.GetResult)
    {
        // Builds a new interface object on every call, so nothing from an earlier call carries
        // over. Class, selector and all four arguments are set together, and any field not listed
        // here keeps its default. This method is the only place that assigns StandardInterface, so
        // derived classes set it through here, normally from SetParameters. ArgAttrib is GetResult
        // unless the caller passes another value.
        StandardInterface = new DaCallStandardInterface
        {
            Class        = @class,
            Selector     = select,
            cbArg1 = arg1,
            cbArg2 = arg2,
            cbArg3 = arg3,
            cbArg4 = arg4,
            ArgAttrib    = argAttribute
        };
    }
}
