/*
 * Data-contract model of a signed JSON document, with a payload and an array of signatures mapped
 * to the "payload" and "signature" members. Its validity properties are skipped by serialization
 * and only check that the required parts are present and non-blank. IsValid needs the payload and
 * every signature to pass.
 */
using Torritix.TechHub.Datatypes;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Common.Utilities.Extensions;

[DataContract]
public class JsonSignedModel
{
    [DataMember(Name = "payload")]
    public JsonSignedModelPayload Payload
    {
        get;
        set;
    }

    [DataMember(Name = "signature")]
    public JsonSignedModelSignature[] Signature
    {
        get;
        set;
    }

    [IgnoreDataMember]
    public bool IsPayloadValid
    {
        get
        {
            JsonSignedModelPayload payload = Payload;
            bool result;
            if (payload != null)
            {
                result = payload.IsValid;
            }
            else
            {
                result = false;
            }

            return result;
        }
    }

    [IgnoreDataMember]
    public bool IsSignatureValid
    {
        get
        {
            JsonSignedModelSignature[] signature = Signature;
            bool result;
            // A null or empty signature array is invalid, and one null or invalid entry makes the
            // whole array invalid. For example, two signatures where the second has a blank alg
            // give false.
            if (signature != null && System.Linq.Enumerable.Any(signature))
            {
                result = System.Linq.Enumerable.All(signature, delegate(JsonSignedModelSignature signature)
                {
                    bool result;
                    if (signature != null)
                    {
                        result = signature.IsValid;
                    }
                    else
                    {
                        result = false;
                    }

                    return result;
                });
            }
            else
            {
                result = false;
            }

            return result;
        }
    }

    [IgnoreDataMember]
    public bool IsValid => IsPayloadValid && IsSignatureValid;
}
