/*
 * Carries an RSA key, private components included, in a form that can be serialized through
 * ISerializable or as UTF-8 JSON. RSAParametersSerializable wraps one RSAParameters struct and
 * exposes each component as a property that reads and writes that struct. MemoryStreamBinder
 * restricts binder-driven deserialization to this class. GetBytes and FromBytes form the JSON
 * round trip, and FromBytes turns any failure into ReregistrationRequiredException.
 */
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
    public class MemoryStreamBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only the two listed full names are accepted, and both bind to this class.
            // assemblyName is ignored, so either name resolves here whatever assembly it claims.
            // Every other type name throws SerializationException.
            if (typeName != "Torritix.Client.Framework.Plugin.DeviceManager.Helpers.RSAParametersSerializable"
                && typeName != "Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers.RSAParametersSerializable")
            {
                throw new SerializationException($"Deserialization of {typeName} is not allowed");
            }

            return typeof(RSAParametersSerializable);
        }
    }


    [Serializable]
    public class RSAParametersSerializable : ISerializable
    {
        /// <summary>
        /// The property setters below write into this field. The RSAParameters getter returns a
        /// copy of the struct, but its arrays are the same objects as the ones held here.
        /// </summary>
        private RSAParameters _rsaParameters;
        public RSAParametersSerializable(RSAParameters p)
        {
            _rsaParameters = p;
        }

        /// <summary>
        /// Every key component starts null.
        /// </summary>
        public RSAParametersSerializable()
        {
            _rsaParameters = new RSAParameters();
        }

        public RSAParameters RSAParameters { get => _rsaParameters; set => _rsaParameters = value; }

        public byte[] D { get => _rsaParameters.D; set => _rsaParameters.D = value; }
        public byte[] P { get => _rsaParameters.P; set => _rsaParameters.P = value; }
        public byte[] Q { get => _rsaParameters.Q; set => _rsaParameters.Q = value; }
        public byte[] DP { get => _rsaParameters.DP; set => _rsaParameters.DP = value; }
        public byte[] DQ { get => _rsaParameters.DQ; set => _rsaParameters.DQ = value; }
        public byte[] Modulus { get => _rsaParameters.Modulus; set => _rsaParameters.Modulus = value; }
        public byte[] Exponent { get => _rsaParameters.Exponent; set => _rsaParameters.Exponent = value; }
        public byte[] InverseQ { get => _rsaParameters.InverseQ; set => _rsaParameters.InverseQ = value; }

        /// <summary>
        /// A null info, or a stored D that is null, throws ArgumentNullException naming info, and a
        /// missing key makes GetValue throw. The other seven components may be null.
        /// </summary>
        protected RSAParametersSerializable(SerializationInfo info, StreamingContext context)
        {
            _rsaParameters = new RSAParameters()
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
        /// Writes the eight components under the same names the serialization constructor reads,
        /// null values included.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info is null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue("D", _rsaParameters.D);
            info.AddValue("P", _rsaParameters.P);
            info.AddValue("Q", _rsaParameters.Q);
            info.AddValue("DP", _rsaParameters.DP);
            info.AddValue("DQ", _rsaParameters.DQ);
            info.AddValue("Modulus", _rsaParameters.Modulus);
            info.AddValue("Exponent", _rsaParameters.Exponent);
            info.AddValue("InverseQ", _rsaParameters.InverseQ);
        }

        public SecureByteArray GetBytes()
        {
            var s = JsonConvert.SerializeObject(this);
            // The UTF-8 bytes of the JSON text go into a new SecureByteArray, and FromBytes
            // reverses this.
            return new SecureByteArray(Encoding.UTF8.GetBytes(s));
        }


        /// <summary>
        /// A null array, malformed JSON or a type mismatch all surface as
        /// ReregistrationRequiredException, and the original exception is dropped. The JSON literal
        /// null yields a null result instead of an exception.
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
