namespace Torritix.Client.Framework.Security.Interfaces
{
    /// <summary>
    /// A further rule that a certificate chain must meet to be accepted.
    /// </summary>
    public interface IConstraints
    {
        bool Verify(IValidationInfo info);
    }
}
