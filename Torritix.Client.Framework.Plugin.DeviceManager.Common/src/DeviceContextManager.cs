/*
 * Holds per-context device state: the properties, the registration object and the last response
 * that registration reported, plus keys and token lifetime. The manager subscribes to the
 * registration's response event, and the registration status and agent id both come from the most
 * recent response. JWT requests go straight to the registration, so DeviceRegistration must be set
 * before SetJwtParameters or any GetDeviceClaimJwt call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Security;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common
{
    public class DeviceContextManager : IDeviceContextManager
    {
        private IDeviceRegistration _registration;
        private IRegistrationResponse _response;

        public IDeviceProperties DeviceProperties { get; set; }

        public IDeviceRegistration DeviceRegistration
        {
            get => _registration;
            set
            {
                // Unsubscribing from the previous registration stops a replaced object from
                // overwriting the new one's response.
                if (_registration != null)
                {
                    _registration.RegistrationResponse -= OnRegistrationResponse;
                }

                _registration = value;
                if (_registration != null)
                {
                    _registration.RegistrationResponse += OnRegistrationResponse;
                    // TokenLifetime is copied only at assignment, so changing it later has no
                    // effect on a registration that is already assigned.
                    _registration.TokenLifetime = TokenLifetime;
                }

                // Clearing the cached response makes IsRegistered false and AgentId empty until
                // the new registration reports.
                _response = null;
            }
        }

        private void OnRegistrationResponse(object sender, ResponseEventArgs e)
        {
            _response = e.Response;
        }

        /// <summary>
        /// Matches the interface by its simple name on the response's runtime type. A null
        /// response, or any other response type, counts as not registered.
        /// </summary>
        public bool IsRegistered =>
            _response?.GetType().GetInterface(nameof(ISuccessRegistrationResponse)) != null;

        public PinnedArray<byte> ServerPublicKey { get; set; }

        public Guid AgentId
        {
            get
            {
                var response = _response as ISuccessRegistrationResponse;
                return response?.AgentId ?? Guid.Empty;
            }
        }

        public PinnedArray<byte> PiiObfuscationSeed { get; set; }

        /// <summary>
        ///     Get or set the lifetime of the token given to the DevMgrSvc.
        ///     This is honored only during device registration.
        /// </summary>
        public TimeSpan TokenLifetime { get; set; } = DeviceRegistrationBase.DefaultTokenLifetime;

        public void SetJwtParameters(string signatureAlgorithm, string authenticationSource)
        {
            _registration.AuthenticationSource = authenticationSource;
            _registration.SignatureAlgorithm = signatureAlgorithm;
        }

        public string GetDeviceClaimJwt(IDictionary<string, string> extraClaims = null)
        {
            // Passing default for the nullable offset means null, so every overload ends in the
            // same call with no offset.
            return GetDeviceClaimJwt(webProxy: null, utcOffset: default, extraClaims);
        }

        public string GetDeviceClaimJwt(IWebProxy webProxy, IDictionary<string, string> extraClaims = null)
        {
            return GetDeviceClaimJwt(webProxy, utcOffset: default, extraClaims);
        }

        public string GetDeviceClaimJwt(IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null)
        {
            return _registration.GetAuthorizationHeader(webProxy, utcOffset, extraClaims);
        }

        public byte[] GetDeviceClaimJwtSourceInfo()
        {
            return _registration.GetAuthorizationHeaderSourceInfo();
        }
    }
}
