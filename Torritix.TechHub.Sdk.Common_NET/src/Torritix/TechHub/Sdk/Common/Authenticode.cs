/*
 * Reads the Authenticode signatures of one file through WinVerifyTrust and returns the
 * certificate, timestamp and hash algorithm of each signer found. GetSigningInfo first asks
 * WinTrust how many secondary signatures exist. It then verifies each signature index in turn and
 * walks the signers in the provider state each verification leaves behind. Native structures live
 * in HGlobal buffers that are updated before each call and read back afterwards. Every
 * verification is followed by a Close action that releases the state WinTrust allocated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.TechHub.Sdk.Common;

using Unmanaged;

internal sealed class Authenticode
{
    /// <summary>
    /// Passed as the window handle to WinVerifyTrust, which treats this value as meaning there is
    /// no interactive user.
    /// </summary>
    public static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
    /// <summary>
    /// GUID of the generic Authenticode verify action; it is converted to bytes in native GUID
    /// layout for each call.
    /// </summary>
    public const string WintrustActionGenericVerifyV2 = "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";
    
    private readonly string _pathName;

    /// <summary>
    /// Class constructor. Initializes the _pathName field with the value of the strPathName parameter.
    /// </summary>
    /// <param name="strPathName">Path of the file to check</param>

    public Authenticode(string strPathName)
    {
        // A null path or a file that does not exist fails at construction rather than during
        // verification.
        if (strPathName == null)
            throw new ArgumentNullException(nameof(strPathName));

        if (!File.Exists(strPathName))
            throw new FileNotFoundException("File '" + strPathName + "' does not exists");

        _pathName = strPathName;
    }

    /// <summary>
    /// Returns one SigningInfo for each signer whose signing certificate is found, across every
    /// signature in the file. Throws ExternalException when the count query or any per-signature
    /// verification returns a non-zero status, for example for an unsigned file.
    /// </summary>
    public List<SigningInfo> GetSigningInfo()
    {
        var result = new List<SigningInfo>();

        using (var pathBuffer = new HGlobalString(_pathName))
        using (var fileInfo = new HGlobalStructure<PInvoke.WinTrust.WinTrustFileInfo>(value => value.StructSize, new PInvoke.WinTrust.WinTrustFileInfo
        {
            FilePath = pathBuffer,
            FileHandle = IntPtr.Zero,
            KnownSubject = IntPtr.Zero,
        }))
        {
            // this sets all the fields to 0
            var WinTrustSignatureSettings = new PInvoke.WinTrust.WinTrustSignatureSettings
            {
                Index = 0,
                Flags = PInvoke.WinTrust.WinTrustRefineFlag.WssGetSecondarySigCount,
                SecondarySigs = 0,
                VerifiedSigIndex = 0,
                CryptoPolicy = IntPtr.Zero
            };

            // Signature settings are attached only on Windows versions above 6.2. On older
            // versions an empty buffer is passed, and when its pointer is zero the settings are
            // not read back, so SecondarySigs stays 0 and a single signature is verified.
            using (UnmanagedBuffer signatureBufferPtr = Environment.OSVersion.Version > new Version(6, 2, 0, 0)
                       ? new HGlobalStructure<PInvoke.WinTrust.WinTrustSignatureSettings>(value => value.StructSize,
                           ref WinTrustSignatureSettings)
                       : new HGlobalBuffer(0))
            {
                // The Ignore action with WssGetSecondarySigCount makes the first call only report
                // how many secondary signatures exist. CacheOnlyUrlRetrieval limits whole-chain
                // revocation checking to cached data instead of network fetches.
                PInvoke.WinTrust.WinTrustData trustData = new()
                {
                    PolicyCallbackData = IntPtr.Zero,
                    ClientData = IntPtr.Zero,
                    Wtduc = PInvoke.WinTrust.WinTrustDataUIChoice.None,
                    RevocationChecks = PInvoke.WinTrust.WinTrustDataRevocationChecks.WholeChain,
                    Wtdc = PInvoke.WinTrust.WinTrustDataChoice.File,
                    FileInfo = fileInfo,
                    Action = PInvoke.WinTrust.WinTrustDataStateAction.Ignore,
                    StateData = IntPtr.Zero,
                    Reference = null,
                    ProvFlags = PInvoke.WinTrust.WinTrustDataProvFlags.CacheOnlyUrlRetrieval,
                    Context = PInvoke.WinTrust.WinTrustDataUIContext.Execute,
                    SignatureSettings = signatureBufferPtr
                };

                using (var trustBuffer = new HGlobalStructure<PInvoke.WinTrust.WinTrustData>(value => value.StructSize, ref trustData))
                using (var guidPtr = new HGlobalBuffer(new Guid(WintrustActionGenericVerifyV2).ToByteArray()))
                {
                    // Count query; any non-zero status aborts before the per-signature loop
                    // starts.
                    int lStatus = PInvoke.WinTrust.WinVerifyTrust(INVALID_HANDLE_VALUE, guidPtr, trustBuffer);

                    if (lStatus != 0)
                    {
                        throw new ExternalException("WinVerifyTrust failed", lStatus);
                    }

                    if (signatureBufferPtr != IntPtr.Zero)
                    {
                        WinTrustSignatureSettings = ((HGlobalStructure<PInvoke.WinTrust.WinTrustSignatureSettings>)signatureBufferPtr).AsStructure();
                    }

                    // SecondarySigs does not include the primary signature, so 2 secondary
                    // signatures mean indexes 0, 1 and 2 are verified.
                    int totalSigs = WinTrustSignatureSettings.SecondarySigs + 1;

                    for (int sigIdx = 0; sigIdx < totalSigs; sigIdx++)
                    {
                        if (signatureBufferPtr != IntPtr.Zero)
                        {
                            // Index and WssVerifySpecific pick the signature this pass verifies.
                            // Update copies the change into native memory, which is what WinTrust
                            // reads.
                            WinTrustSignatureSettings.Index = sigIdx;
                            WinTrustSignatureSettings.Flags = PInvoke.WinTrust.WinTrustRefineFlag.WssVerifySpecific;
                            ((HGlobalStructure<PInvoke.WinTrust.WinTrustSignatureSettings>)signatureBufferPtr).Update(ref WinTrustSignatureSettings);
                        }

                        trustData.Action = PInvoke.WinTrust.WinTrustDataStateAction.Verify;
                        // StateData is cleared so each Verify starts fresh instead of reusing the
                        // previous pass's state, which the finally block has already closed.
                        trustData.StateData = IntPtr.Zero;
                        trustBuffer.Update(ref trustData);
                    
                        lStatus = PInvoke.WinTrust.WinVerifyTrust(INVALID_HANDLE_VALUE, guidPtr, trustBuffer);

                        try
                        {
                            if (lStatus != 0)
                            {
                                throw new ExternalException($"WinVerifyTrust for signature index {sigIdx}", lStatus);
                            }

                            // The trust data structure's state data field is filled in by the WinTrust action verify 
                            // call above.  It contains an opaque structure referred to as the provider data.  Use 
                            // the appropriate API to crack out various fields that contain information about the 
                            // result of validation.
                            trustData = trustBuffer.AsStructure();
                            
                            // Normally the provider data contains a crypt32 chain, but Microsoft's Publish2 code 
                            // forgoes invoking the crypt32 code and we need to create the chain ourselves.
                            IntPtr actualProvData = PInvoke.WinTrust.WTHelperProvDataFromStateData(trustData.StateData);
                            
                            // The provider data supplies the signer count and the system time used
                            // for the verification.
                            var provData = (PInvoke.WinTrust.CryptProviderData)Marshal.PtrToStructure(actualProvData, typeof(PInvoke.WinTrust.CryptProviderData));

                            for (int i = 0; i < provData.csSigners; i++)
                            {
                                // Signer i of the signature verified in this pass.
                                IntPtr signerPtr = PInvoke.WinTrust.WTHelperGetProvSignerFromChain(actualProvData, i, false, 0);
                                
                                // Use crypt32 to retrieve the signature data 
                                var signer = (PInvoke.WinTrust.CryptProviderSgnr)Marshal.PtrToStructure(signerPtr, typeof(PInvoke.WinTrust.CryptProviderSgnr));

                                // signer.Signer points to the CMSG signer info, which holds the
                                // hash algorithm OID.
                                var sgnrInfo = (PInvoke.CmsgSignerInfo)Marshal.PtrToStructure(signer.Signer, typeof(PInvoke.CmsgSignerInfo));

                                // Use Oid to lookup hashing algorithm
                                string? strHashAlg = null;
                                
                                if (sgnrInfo.HashAlgorithm.ObjId != IntPtr.Zero)
                                {
                                    var strObjId = Marshal.PtrToStringAnsi(sgnrInfo.HashAlgorithm.ObjId);

                                    if (strObjId != null)
                                    {
                                        // FriendlyName is null for an OID the platform does not
                                        // recognize, which leaves strHashAlg null.
                                        strHashAlg = new Oid(strObjId).FriendlyName;
                                    }
                                }

                                // If it specifies a last known good time then use it, otherwise leave the 
                                // time stamp at its minimum value. 
                                DateTime dtTimeStamp;
                                // A timestamp is used only when both halves of VerifyAsOf differ
                                // from the provider's system time; if either half matches,
                                // MinValue is kept.
                                if ((signer.VerifyAsOf.dwHighDateTime != provData.sftSystemTime.dwHighDateTime) && 
                                    (signer.VerifyAsOf.dwLowDateTime != provData.sftSystemTime.dwLowDateTime))
                                {
                                    // Joins the two FILETIME halves into one 64-bit count. The low
                                    // half goes through uint so it zero-extends: high 1 and low
                                    // 0xFFFFFFFF give 0x1FFFFFFFF rather than a sign-extended -1.
                                    // FromFileTime then converts the count to local time.
                                    dtTimeStamp = DateTime.FromFileTime(((long)signer.VerifyAsOf.dwHighDateTime) << 32 | 
                                                                        (uint)((int)signer.VerifyAsOf.dwLowDateTime));
                                }
                                else
                                {
                                    dtTimeStamp = DateTime.MinValue;
                                }
                                
                                // Certificate index 0 of the signer's chain is the signing
                                // certificate itself.
                                var providerCert = (PInvoke.WinTrust.CryptProviderCert)Marshal.PtrToStructure(
                                    PInvoke.WinTrust.WTHelperGetProvCertFromChain(signerPtr, 0),
                                    typeof(PInvoke.WinTrust.CryptProviderCert));

                                // An entry with StructSize 0 is skipped, so a signer does not
                                // always produce a SigningInfo.
                                if (providerCert.StructSize > 0)
                                {
                                    var nativeCert = new X509Certificate2(providerCert.Cert);
                                
                                    result.Add(new SigningInfo(nativeCert, dtTimeStamp, strHashAlg));
                                }
                            }
                        }
                        finally
                        {
                            // This action frees any of the various resource structures that were allocated 
                            // during the original call.
                            trustData.Action = PInvoke.WinTrust.WinTrustDataStateAction.Close;
                            // WinTrust reads the native buffer, not trustData, so the Close action
                            // must be copied there before the call.
                            trustBuffer.Update(ref trustData);

                            // Runs even when this pass threw, so the state from this pass is
                            // released before the exception leaves the loop.
                            PInvoke.WinTrust.WinVerifyTrust(INVALID_HANDLE_VALUE, guidPtr, trustBuffer);
                        }
                    }

                    return result;
                }
            }
        }
    }
}
