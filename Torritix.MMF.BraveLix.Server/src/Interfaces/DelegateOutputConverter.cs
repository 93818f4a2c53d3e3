using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Interfaces;
/// <summary>
/// Output Converter using Delegate. 
/// </summary>
/// <typeparam name="TResponseOut">The response type.</typeparam>
/// <typeparam name="TOutput">The output type.</typeparam>
public class DelegateOutputConverter<TResponseOut, TOutput> : IOutputConverter<TResponseOut, TOutput>
    where TResponseOut : class
    where TOutput : class, IOutput
{
    
    /// <inheritdoc cref="IOutputConverter{TResponseOut,TOuput}.Convert"/>
    public TResponseOut Convert(TOutput output)
    {
        // All conversion work is in the delegate; this class keeps no state, so Reset has nothing
        // to clear.
        return converter.Invoke(output);
    }

    /// <inheritdoc cref="IOutputConverter{TResponseOut,TOutput}.Reset"/>
    public void Reset()
    {
    }

    /// <inheritdoc cref="DelegateOutputConverter{TResponseOut, TOutput}"/>
    public DelegateOutputConverter(OutputConverter<TResponseOut, TOutput> converter)
    {
        // Stored without a null check; a null delegate surfaces only as a NullReferenceException
        // on the first Convert.
        this.converter = converter;
    }

    private OutputConverter<TResponseOut, TOutput> converter;
}
