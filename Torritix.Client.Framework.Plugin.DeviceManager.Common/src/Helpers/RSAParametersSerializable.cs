using System;
using System.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions;
using Torritix.Client.Framework.Security;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers
{
    /// <summary>
    /// Only the two listed full type names resolve, both to the current type. The assembly name is
    /// ignored, and any other type throws SerializationException.
    /// </summary>
    public class MemoryStreamBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName != "Torritix.Client.Framework.Plugin.DeviceManager.Helpers.RSAParametersSerializable"
                && typeName != "Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers.RSAParametersSerializable")
            {
                throw new SerializationException($"Deserialization of {typeName} is not allowed");
            }

            return typeof(RSAParametersSerializable);
        }
    }


    /// <summary>
    /// Lets RSAParameters, a struct, pass through ISerializable and Json.NET. The properties expose
    /// the same arrays, not copies.
    /// </summary>
    [Serializable]
    public class RSAParametersSerializable : ISerializable
    {
        private RSAParameters _p;
        public RSAParametersSerializable(RSAParameters p)
        {
            _p = p;
        }

        public RSAParametersSerializable()
        {
            _p = new RSAParameters();
        }

        public RSAParameters RSAParameters { get => _p; set => _p = value; }

        public byte[] D { get => _p.D; set => _p.D = value; }
        public byte[] P { get => _p.P; set => _p.P = value; }
        public byte[] Q { get => _p.Q; set => _p.Q = value; }
        public byte[] DP { get => _p.DP; set => _p.DP = value; }
        public byte[] DQ { get => _p.DQ; set => _p.DQ = value; }
        public byte[] Modulus { get => _p.Modulus; set => _p.Modulus = value; }
        public byte[] Exponent { get => _p.Exponent; set => _p.Exponent = value; }
        public byte[] InverseQ { get => _p.InverseQ; set => _p.InverseQ = value; }

        /// <summary>
        /// Only D is checked: a null info or a null D value throws ArgumentNullException. The other
        /// fields may come back null.
        /// </summary>
        protected RSAParametersSerializable(SerializationInfo info, StreamingContext context)
        {
            _p = new RSAParameters()
            {
                D = (byte[])info?.GetValue("D", typeof(byte[])) ?? throw new ArgumentNullException(nameof(info)),
                P = (byte[])info.GetValue("P", typeof(byte[])),
                Q = (byte[])info.GetValue("Q", typeof(byte[])),
                DP = (byte[])info.GetValue("DP", typeof(byte[])),
                DQ = (byte[])info.GetValue("DQ", typeof(byte[])),
                Modulus = (byte[])info.GetValue("Modulus", typeof(byte[])),
                Exponent = (byte[])info.GetValue("Exponent", typeof(byte[])),
                InverseQ = (byte[])info.GetValue("InverseQ", typeof(byte[]))
            };
        }

        /// <summary>
        /// The field names here must match those read by the serialization constructor.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info is null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue("D", _p.D);
            info.AddValue("P", _p.P);
            info.AddValue("Q", _p.Q);
            info.AddValue("DP", _p.DP);
            info.AddValue("DQ", _p.DQ);
            info.AddValue("Modulus", _p.Modulus);
            info.AddValue("Exponent", _p.Exponent);
            info.AddValue("InverseQ", _p.InverseQ);
        }

        /// <summary>
        /// The JSON holds the private key values, so the bytes go straight into a SecureByteArray.
        /// </summary>
        public SecureByteArray GetBytes()
        {
            var s = JsonConvert.SerializeObject(this);
            return new SecureByteArray(Encoding.UTF8.GetBytes(s));
        }


        /// <summary>
        /// Any failure, including null input or malformed JSON, becomes
        /// ReregistrationRequiredException. The inner exception is not kept.
        /// </summary>
        public static RSAParametersSerializable FromBytes(byte[] bytes)
        {
            try
            {
                return JsonConvert.DeserializeObject<RSAParametersSerializable>(Encoding.UTF8.GetString(bytes));
            }
            catch
            {
                throw new ReregistrationRequiredException("Deserialization of RSA Parameters failed");
            }
        }
    }
}
