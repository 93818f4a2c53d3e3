namespace Torritix.Client.Framework.Security.Interfaces
{
    /// <summary>
    /// The certificates under validation, each with its chain.
    /// </summary>
    public interface IValidationInfo
    {
        IEnumerable<ICertInfo> Certs { get; }
    }
}
