namespace Torritix.TechHub.DataManager
{
    /// <summary>
    /// Simple interface to handle verification of json config files which may or may not be signed.
    /// </summary>
    internal interface IConfigVerifier
    {

        /// <summary>
        /// Base64 certificate data used to verify; implementations may reject assignment.
        /// </summary>
        string EncodedCertData { set; }


        /// <summary>
        /// Returns the verified payload, or null if verification fails.
        /// </summary>
        string VerifyConfig(string configFile);
    }
}
