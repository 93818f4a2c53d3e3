using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>Records the data provided by the firmware under the GetScenarioData command</summary>
    public abstract class ScenarioData
    {
        /// <summary>Representative size of the inherited type in bytes</summary>
        protected int RepresentativeSize { get; }

        /// <summary>Initializes the representativeSize field and validates the size of the data argument</summary>
        /// <param name="data">raw data captured from crb input buffer</param>
        /// <param name="representativeSize">Size of the object in bytes</param>
        /// <exception cref="DtpException">data is not large enough for inherited class</exception>
        protected ScenarioData(byte[] data, int representativeSize)
        {
            // Set before the check so the error message reports the expected size.
            RepresentativeSize = representativeSize;

            string typeName = this.GetType().Name;

            // Only a lower bound is enforced, so longer data is accepted. The base type does not
            // keep the data, and null data throws NullReferenceException.
            if (data.Length < RepresentativeSize)
            {
                throw new DtpException($"{typeName}: data argument is not large enough, size expected: {RepresentativeSize} bytes");
            }
        }
    }
}
