/*
 * Holds small extension helpers: a test for the four integer types that the token payload writes
 * as bare JSON numbers, and a mapping from a JWT algorithm name to RSA signature padding. It also
 * chooses the tenant string for registry key identifiers and zeroes the arrays of an RSA key.
 */
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers
{
    internal static class ExtensionMethods
    {
        internal static bool IsNumber(this object v)
        {
            // Only these four boxed types count. Types such as short, byte, double or decimal
            // return false, and a null returns false.
            return v is int || v is uint || v is long || v is ulong;
        }

        internal static RSASignaturePadding SignaturePadding(this string padding)
        {
            if (padding is null)
            {
                throw new ArgumentNullException(nameof(padding));
            }

            // Only the prefix is read, so "RS256" maps to PKCS#1 v1.5 and "PS384" maps to PSS; the
            // caller picks the hash separately. Matching is case-sensitive, so "rs256" falls
            // through to the exception.
            if (padding.StartsWith("RS", StringComparison.InvariantCulture))
            {
                return RSASignaturePadding.Pkcs1;
            }

            if (padding.StartsWith("PS", StringComparison.InvariantCulture))
            {
                return RSASignaturePadding.Pss;
            }

            throw new ArgumentOutOfRangeException(nameof(padding), $"The padding type {padding} is not supported");
        }

        internal static string GetRegistryKeyUUIDComponent(this ITenantInfo tenantInfo)
        {
            if (tenantInfo is null) throw new ArgumentNullException(nameof(tenantInfo));

            // A tenant whose name equals the fixed name, ignoring case, is keyed by its name as
            // stored. Any other tenant, including one with a null name, is keyed by TenantId,
            // which may itself be null.
            if (tenantInfo?.TenantName?.Equals("TORRITIX", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                return tenantInfo.TenantName;
            }

            return tenantInfo.TenantId;
        }

        /// <summary>
        /// RSAParameters is a struct copied into this call, but its arrays are shared references.
        /// This therefore zeroes the caller's arrays in place, and those of any wrapper holding the
        /// same arrays. Null components are skipped. Modulus and Exponent are cleared too, which
        /// leaves the key unusable.
        /// </summary>
        internal static void Clear(this RSAParameters parameters)
        {
            if (parameters.D != null)
            {
                Array.Clear(parameters.D, 0, parameters.D.Length);
            }

            if (parameters.DP != null)
            {
                Array.Clear(parameters.DP, 0, parameters.DP.Length);
            }

            if (parameters.P != null)
            {
                Array.Clear(parameters.P, 0, parameters.P.Length);
            }

            if (parameters.Q != null)
            {
                Array.Clear(parameters.Q, 0, parameters.Q.Length);
            }

            if (parameters.DQ != null)
            {
                Array.Clear(parameters.DQ, 0, parameters.DQ.Length);
            }

            if (parameters.InverseQ != null)
            {
                Array.Clear(parameters.InverseQ, 0, parameters.InverseQ.Length);
            }

            if (parameters.Modulus != null)
            {
                Array.Clear(parameters.Modulus, 0, parameters.Modulus.Length);
            }

            if (parameters.Exponent != null)
            {
                Array.Clear(parameters.Exponent, 0, parameters.Exponent.Length);
            }
        }
    }
}
