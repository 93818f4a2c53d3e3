using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace PInvoke
{
    /// <summary>
    /// WinVerifyTrust and the helpers that read its provider data. A Verify action keeps state in
    /// StateData until the same WinTrustData is passed back with the Close action. The structures
    /// mirror the native ones field for field; StructSize is set to the marshalled size.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    public static class WinTrust
    {
        private const string WinTrustDllFilePath = "wintrust.dll";

        #region Members

        /// <summary>WINTRUST_DATA dwUIChoice.</summary>
        public enum WinTrustDataUIChoice : uint
        {
            None = 2,
        }

        /// <summary>WINTRUST_DATA fdwRevocationChecks.</summary>
        public enum WinTrustDataRevocationChecks : uint
        {
            WholeChain = 0x00000001,
        }

        /// <summary>WINTRUST_DATA dwUnionChoice: which kind of object FileInfo points to.</summary>
        public enum WinTrustDataChoice : uint
        {
            File = 1,
        }

        /// <summary>WINTRUST_DATA dwStateAction.</summary>
        public enum WinTrustDataStateAction : uint
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,
            Close = 0x00000002,
        }

        /// <summary>WINTRUST_DATA dwProvFlags.</summary>
        [Flags]
        public enum WinTrustDataProvFlags : uint
        {
            CacheOnlyUrlRetrieval = 0x00001000,
        }

        /// <summary>WINTRUST_DATA dwUIContext.</summary>
        public enum WinTrustDataUIContext : uint
        {
            Execute = 0,
        }

        /// <summary>WINTRUST_SIGNATURE_SETTINGS dwFlags.</summary>
        [Flags]
        public enum WinTrustRefineFlag : uint
        {
            WssVerifySpecific = 0x00000001,
            WssGetSecondarySigCount = 0x00000002,
        }

        /// <summary>WINTRUST_FILE_INFO. FilePath points to a UTF-16 path.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WinTrustFileInfo
        {
            public int StructSize;
            public IntPtr FilePath;
            public IntPtr FileHandle;
            public IntPtr KnownSubject;
        }

        /// <summary>
        /// WINTRUST_SIGNATURE_SETTINGS. SecondarySigs receives the number of signatures besides
        /// the primary one; Index selects the signature to verify with WssVerifySpecific.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WinTrustSignatureSettings
        {
            public int StructSize;
            public int Index;
            public WinTrustRefineFlag Flags;
            public int SecondarySigs;
            public int VerifiedSigIndex;
            public IntPtr CryptoPolicy;
        }

        /// <summary>WINTRUST_DATA.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WinTrustData
        {
            public int StructSize;
            public IntPtr PolicyCallbackData;
            public IntPtr ClientData;
            public WinTrustDataUIChoice Wtduc;
            public WinTrustDataRevocationChecks RevocationChecks;
            public WinTrustDataChoice Wtdc;
            public IntPtr FileInfo;
            public WinTrustDataStateAction Action;
            public IntPtr StateData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Reference;
            public WinTrustDataProvFlags ProvFlags;
            public WinTrustDataUIContext Context;
            public IntPtr SignatureSettings;
        }

        /// <summary>
        /// CRYPT_PROVIDER_DATA, the provider data behind WinTrustData.StateData after a Verify.
        /// csSigners counts the entries of pasSigners.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CryptProviderData
        {
            public int cbStruct;
            public IntPtr pWintrustData;
            public bool fOpenedFile;
            public IntPtr hWndParent;
            public IntPtr pgActionID;
            public IntPtr hProv;
            public int dwError;
            public int dwRegSecuritySettings;
            public int dwRegPolicySettings;
            public IntPtr psPfns;
            public int cdwTrustStepErrors;
            public IntPtr padwTrustStepErrors;
            public int chStores;
            public IntPtr pahStores;
            public int dwEncoding;
            public IntPtr hMsg;
            public int csSigners;
            public IntPtr pasSigners;
            public int csProvPrivData;
            public IntPtr pasProvPrivData;
            public int dwSubjectChoice;
            public IntPtr pPDSip;
            public IntPtr pszUsageOID;
            public bool fRecallWithState;
            public FILETIME sftSystemTime;
            public IntPtr pszCTLSignerUsageOID;
            public int dwProvFlags;
            public int dwFinalError;
            public IntPtr pRequestUsage;
            public int dwTrustPubSettings;
            public int dwUIStateFlags;
            public IntPtr pSigState;
            public IntPtr pSigSettings;
        }

        /// <summary>
        /// CRYPT_PROVIDER_SGNR, one signer of the provider data. Signer points to its
        /// CMSG_SIGNER_INFO; VerifyAsOf is the time the signature was checked against.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CryptProviderSgnr
        {
            public int StructSize;
            public FILETIME VerifyAsOf;
            public int CertChainCount;
            public IntPtr CertChain;
            public int SignerType;
            public IntPtr Signer;
            public int Error;
            public int CounterSignersCount;
            public IntPtr CounterSigners;
            public IntPtr ChainContext;
        }

        /// <summary>
        /// CRYPT_PROVIDER_CERT, one certificate of a signer's chain. Cert is a CERT_CONTEXT
        /// pointer owned by the provider data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CryptProviderCert
        {
            public int StructSize;
            public IntPtr Cert;
            public bool Commercial;
            public bool TrustedRoot;
            public bool SelfSigned;
            public bool TestCert;
            public int RevokedReason;
            public int Confidence;
            public int Error;
            public IntPtr TrustListContext;
            public bool TrustListSignerCert;
            public IntPtr CtlContext;
            public int CtlError;
            public bool IsCyclic;
            public IntPtr ChainElement;
        }

        #endregion Members

        #region Methods

        /// <summary>
        /// Runs the trust provider named by actionId on the object described by trustData (a
        /// WinTrustData). Returns 0 when the subject is trusted, otherwise an HRESULT or Win32 error.
        /// </summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(WinTrustDllFilePath, ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern int WinVerifyTrust(IntPtr hwnd, IntPtr actionId, IntPtr trustData);

        /// <summary>Returns the CryptProviderData behind the state data of a Verify call.</summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(WinTrustDllFilePath, ExactSpelling = true)]
        public static extern IntPtr WTHelperProvDataFromStateData(IntPtr stateData);

        /// <summary>Returns the CryptProviderSgnr of signer index (or of its counter signer).</summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(WinTrustDllFilePath, ExactSpelling = true)]
        public static extern IntPtr WTHelperGetProvSignerFromChain(IntPtr provData, int signerIndex, bool counterSigner, int counterSignerIndex);

        /// <summary>Returns the CryptProviderCert at certIndex of the signer's chain.</summary>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(WinTrustDllFilePath, ExactSpelling = true)]
        public static extern IntPtr WTHelperGetProvCertFromChain(IntPtr signer, int certIndex);

        #endregion Methods
    }
}
