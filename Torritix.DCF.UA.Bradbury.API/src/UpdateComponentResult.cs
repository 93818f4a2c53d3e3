namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// The outcome of one package's download or apply, with the service's return code.
    /// </summary>
    public class UpdateComponentResult
    {
        public TorritixUpdatePackageInfo UpdateComponent { get; set; }

        public string Code { get; set; }
    }
}
