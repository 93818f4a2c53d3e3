/*
 * One signature entry of a signed JSON model, read from the "value", "alg" and optional "x509"
 * members. It is valid when value and alg are non-blank and the certificate list passes its own
 * check.
 */
using Torritix.TechHub.Datatypes;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Common.Utilities.Extensions;

[DataContract]
public class JsonSignedModelSignature
{
    [DataMember(Name = "value")]
    public string Value
    {
        get;
        set;
    }

    [DataMember(Name = "alg")]
    public string Alg
    {
        get;
        set;
    }

    /// <summary>
    /// EmitDefaultValue = false leaves x509 out of the output when it is null.
    /// </summary>
    [DataMember(Name = "x509", IsRequired = false, EmitDefaultValue = false)]
    public string[] X509
    {
        get;
        set;
    }

    [IgnoreDataMember]
    public bool IsValueValid => !string.IsNullOrWhiteSpace(value: Value);

    [IgnoreDataMember]
    public bool IsAlgValid => !string.IsNullOrWhiteSpace(value: Alg);

    [IgnoreDataMember]
    public bool IsX509Valid
    {
        get
        {
            string[] x = X509;
            bool result;
            // An absent or empty list is accepted, but a present list must contain only non-blank
            // entries, so {"abc", " "} fails.
            if (x != null && System.Linq.Enumerable.Any(x))
            {
                result = System.Linq.Enumerable.All(x, (string cert) => !string.IsNullOrWhiteSpace(value: cert));
            }
            else
            {
                result = true;
            }

            return result;
        }
    }

    [IgnoreDataMember]
    public bool IsValid => IsValueValid && IsAlgValid && IsX509Valid;
}
