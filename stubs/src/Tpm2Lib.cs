// Stand-in for the TPM 2.0 device and its software stack (namespace Tpm2Lib), which this machine
// lacks: there is no TPM here, so connecting to a device throws, as it does on a machine without one,
// and every command on the TPM throws the same way. The key, policy and session types only hold what
// callers pass to them; the byte forms that the TPM gives its structures (GetTpmRepresentation,
// GetName, Marshaller) are not here and throw NotSupportedException. Only the members that the
// secure storage plugin and the device manager plugin call are here.
namespace Tpm2Lib
{
    public enum Behavior { Default, DebugNoUnique, Strict }
    public enum Su { Clear, State }
    public enum TpmAlgId { Null, Sha1, Sha256, Aes, Cfb }
    public enum TpmCc { Create, CreatePrimary, Load, Unseal, EvictControl, RsaEncrypt, RsaDecrypt, ActivateCredential, Sign, PolicyPCR, FlushContext }
    public enum TpmSe { Hmac, Policy, Trial }
    public enum TpmRh : uint { Owner = 0x40000001, Endorsement = 0x4000000B }
    public enum TpmPt : uint { NvBufferMax = 0x12C }
    public enum Cap : uint { Handles = 1, TpmProperties = 6 }
    public enum TpmRc : uint { Success = 0 }
    [Flags] public enum ObjectAttr : uint { None = 0, FixedTPM = 2, FixedParent = 0x10, SensitiveDataOrigin = 0x20, UserWithAuth = 0x40, AdminWithPolicy = 0x80, NoDA = 0x400, Restricted = 0x10000, Decrypt = 0x20000, Sign = 0x40000 }
    public abstract class Tpm2Device : IDisposable { internal static Exception NoTpm() => new InvalidOperationException("There is no TPM on this machine."); internal static Exception NoTpmBytes() => new NotSupportedException("The TPM byte forms of its structures are not in this stand-in."); public virtual void Connect() => throw NoTpm(); public virtual void PowerCycle() => throw NoTpm(); public void Dispose() {} }
    public class TcpTpmDevice : Tpm2Device { public TcpTpmDevice(string serverName, int port, bool stopTpm = false, bool oldStyleConnection = false) {} public void SetSocketTimeout(int seconds) {} }
    public class TbsDevice : Tpm2Device { public TbsDevice(bool hasRM = true) {} }
    public class TpmException : Exception { public TpmException(TpmRc rawResponse, string message) : base(message) { RawResponse = rawResponse; } public TpmRc RawResponse; }
    public class TpmHandle { public TpmHandle() {} public TpmHandle(uint handle) { this.handle = handle; } public uint handle; public static TpmHandle RhOwner => new TpmHandle((uint)TpmRh.Owner); public static TpmHandle Persistent(int handleIndex) => new TpmHandle { handle = 0x81000000u + (uint)handleIndex }; public byte[] Auth { get; private set; } public void SetAuth(byte[] authValue) { Auth = authValue; } public static implicit operator TpmHandle(TpmRh rh) => new TpmHandle { handle = (uint)rh }; }
    public abstract class SessionBase {}
    public class Pwap : SessionBase {}
    public static class Auth { public static SessionBase PW => new Pwap(); }
    public class AuthValue { public byte[] AuthVal = Array.Empty<byte>(); public static implicit operator byte[](AuthValue authValue) => authValue?.AuthVal; }
    public class AuthSession : SessionBase { public TpmHandle Handle; public static implicit operator TpmHandle(AuthSession session) => session?.Handle; public void RunPolicy(Tpm2 tpm, PolicyTree policyTree, string branchToEvaluate = null, bool allowPolicyBranchTrial = false) => throw Tpm2Device.NoTpm(); }
    public class Tpm2Helpers { public bool IsImplemented(TpmCc commandCode) => throw Tpm2Device.NoTpm(); }
    public static class Globs { public static byte[] HostToNet(uint value) { var bytes = new byte[4]; System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(bytes, value); return bytes; } }
    public class Marshaller { public Marshaller(byte[] buffer) {} public T Get<T>() => throw Tpm2Device.NoTpmBytes(); }
    public class TpmHash
    {
        public byte[] HashData;
        public static implicit operator byte[](TpmHash h) => h?.HashData;
        public static bool operator ==(byte[] digest, TpmHash h) => digest == null || h?.HashData == null ? digest == null && h?.HashData == null : digest.AsSpan().SequenceEqual(h.HashData);
        public static bool operator !=(byte[] digest, TpmHash h) => !(digest == h);
        public override bool Equals(object obj) => obj is TpmHash h && HashData == h;
        public override int GetHashCode() => HashData == null ? 0 : HashData.Length;
    }
    public abstract class PolicyAce { public string BranchId; public static implicit operator PolicyAce(string branchName) => new TpmPolicyAuthValue { BranchId = branchName }; }
    public class TpmPolicyAuthValue : PolicyAce {}
    public class TpmPolicyPassword : PolicyAce {}
    public class TpmPolicyOr : PolicyAce { public List<PolicyAce> PolicyBranches = new List<PolicyAce>(); public void AddPolicyBranch(PolicyAce branch) { PolicyBranches.Add(branch); } }
    public class TpmPolicyCommand : PolicyAce { public TpmCc CommandCode; public TpmPolicyCommand(TpmCc commandCode, string branchName = "", string nodeId = null) { CommandCode = commandCode; BranchId = branchName; } }
    public class TpmPolicySecret : PolicyAce { public TpmHandle AuthorityHandle; public TpmPolicySecret(TpmHandle authorityHandle, bool useNonceTpm, int expirationTime, byte[] cpHash, byte[] policyRef, string branchName = "", string nodeId = null) { AuthorityHandle = authorityHandle; BranchId = branchName; } }
    public class TpmPolicyPcr : PolicyAce { public PcrValueCollection ExpectedPcrValues; public TpmPolicyPcr(PcrValueCollection expectedPcrValues) { ExpectedPcrValues = expectedPcrValues; } }
    public class PolicyTree { public PolicyTree(TpmAlgId hashAlg) {} public void Create(PolicyAce[] policyBranch) {} public void SetPolicyRoot(PolicyAce root) {} public void CreateNormalizedPolicy(PolicyAce[][] arrayOfChains) {} public TpmHash GetPolicyDigest() => throw Tpm2Device.NoTpm(); }
    public interface IPublicParmsUnion {} public interface IPublicIdUnion {} public interface IKeyedhashSchemeUnion {} public interface IAsymSchemeUnion {} public interface ISchemeAsymUnion : IAsymSchemeUnion {} public interface ISigSchemeUnion {} public interface ISignatureUnion {} public interface ICapabilitiesUnion {}
    public class TpmPublic { public TpmPublic(TpmAlgId nameAlg, ObjectAttr objAttrs, byte[] authPolicy, IPublicParmsUnion parms, IPublicIdUnion unique) { this.nameAlg = nameAlg; objectAttributes = objAttrs; this.authPolicy = authPolicy; parameters = parms; this.unique = unique; } public TpmAlgId nameAlg; public ObjectAttr objectAttributes; public byte[] authPolicy; public IPublicParmsUnion parameters; public IPublicIdUnion unique; public byte[] GetTpmRepresentation() => throw Tpm2Device.NoTpmBytes(); public byte[] GetName() => throw Tpm2Device.NoTpmBytes(); }
    public class KeyedhashParms : IPublicParmsUnion { public KeyedhashParms(IKeyedhashSchemeUnion scheme) {} }
    public class NullSchemeKeyedhash : IKeyedhashSchemeUnion {}
    public class Tpm2bDigestKeyedhash : IPublicIdUnion { public Tpm2bDigestKeyedhash() {} public Tpm2bDigestKeyedhash(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; }
    public class Tpm2bPublicKeyRsa : IPublicIdUnion { public Tpm2bPublicKeyRsa() {} public Tpm2bPublicKeyRsa(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; }
    public class Tpm2bDigest { public Tpm2bDigest(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; }
    public class SymDefObject { public SymDefObject() {} public SymDefObject(TpmAlgId algorithm, ushort keyBits, TpmAlgId mode) {} }
    public class NullAsymScheme : ISchemeAsymUnion {}
    public class SchemeOaep : IAsymSchemeUnion { public SchemeOaep(TpmAlgId hashAlg) {} }
    public class SchemeRsassa : ISchemeAsymUnion, ISigSchemeUnion { public SchemeRsassa(TpmAlgId hashAlg) {} }
    public class SignatureRsassa : ISignatureUnion { public byte[] sig; }
    public class RsaParms : IPublicParmsUnion { public static byte[] DefaultExponent => new byte[] { 1, 0, 1 }; public RsaParms(SymDefObject symmetric, IAsymSchemeUnion scheme, ushort keyBits, uint exponent) { this.keyBits = keyBits; this.exponent = exponent; } public ushort keyBits; public uint exponent; }
    public class SensitiveCreate { public SensitiveCreate(byte[] userAuth, byte[] data) {} }
    public class CreationData {} public class TkCreation {} public class TkHashcheck {}
    public class PcrSelection { public PcrSelection() {} public PcrSelection(TpmAlgId hashAlg, uint[] pcrs) { hash = hashAlg; pcrSelect = pcrs; } public TpmAlgId hash; public uint[] pcrSelect; }
    public class PcrValueCollection { public PcrValueCollection(PcrSelection[] pcrSelection, Tpm2bDigest[] values) { PcrSelection = pcrSelection; Values = values; } public PcrSelection[] PcrSelection; public Tpm2bDigest[] Values; }
    public class IdObject { public IdObject(byte[] integrityHMAC, byte[] encIdentity) { this.integrityHMAC = integrityHMAC; this.encIdentity = encIdentity; } public byte[] integrityHMAC; public byte[] encIdentity; }
    public class TaggedProperty { public uint value; }
    public class TaggedTpmPropertyArray : ICapabilitiesUnion { public TaggedProperty[] tpmProperty; }
    public class HandleArray : ICapabilitiesUnion { public TpmHandle[] handle; }
    public class NvPublic { public ushort dataSize; }
    public class TpmPrivate { public TpmPrivate(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; public byte[] GetTpmRepresentation() => throw Tpm2Device.NoTpmBytes(); }
    public class Tpm2 : IDisposable
    {
        private readonly Tpm2Device _device;
        public Tpm2(Tpm2Device device, Behavior behavior = Behavior.Default) { _device = device; }
        public Tpm2Helpers Helpers = new Tpm2Helpers();
        public AuthValue OwnerAuth = new AuthValue();
        public Tpm2 this[params SessionBase[] sessions] => this;
        public Tpm2Device _GetUnderlyingDevice() => _device;
        public Tpm2 _AllowErrors() => this;
        public void Startup(Su startupType) => throw Tpm2Device.NoTpm();
        public byte[] GetRandom(ushort bytesRequested) => throw Tpm2Device.NoTpm();
        public TpmPrivate Create(TpmHandle parentHandle, SensitiveCreate inSensitive, TpmPublic inPublic, byte[] outsideInfo, PcrSelection[] creationPCR, out TpmPublic outPublic, out CreationData creationData, out byte[] creationHash, out TkCreation creationTicket) => throw Tpm2Device.NoTpm();
        public TpmHandle CreatePrimary(TpmHandle primaryHandle, SensitiveCreate inSensitive, TpmPublic inPublic, byte[] outsideInfo, PcrSelection[] creationPCR, out TpmPublic outPublic, out CreationData creationData, out byte[] creationHash, out TkCreation creationTicket) => throw Tpm2Device.NoTpm();
        public TpmHandle Load(TpmHandle parentHandle, TpmPrivate inPrivate, TpmPublic inPublic) => throw Tpm2Device.NoTpm();
        public TpmPublic ReadPublic(TpmHandle objectHandle, out byte[] name, out byte[] qualifiedName) => throw Tpm2Device.NoTpm();
        public AuthSession StartAuthSessionEx(TpmSe sessionType, TpmAlgId authHash, int nonceCallerSize = 0) => throw Tpm2Device.NoTpm();
        public void PolicyOR(TpmHandle policySession, Tpm2bDigest[] pHashList) => throw Tpm2Device.NoTpm();
        public byte[] Unseal(TpmHandle itemHandle) => throw Tpm2Device.NoTpm();
        public byte[] RsaEncrypt(TpmHandle keyHandle, byte[] message, IAsymSchemeUnion inScheme, byte[] label) => throw Tpm2Device.NoTpm();
        public byte[] RsaDecrypt(TpmHandle keyHandle, byte[] cipherText, IAsymSchemeUnion inScheme, byte[] label) => throw Tpm2Device.NoTpm();
        public TpmHandle HashSequenceStart(byte[] auth, TpmAlgId hashAlg) => throw Tpm2Device.NoTpm();
        public void SequenceUpdate(TpmHandle sequenceHandle, byte[] buffer) => throw Tpm2Device.NoTpm();
        public byte[] SequenceComplete(TpmHandle sequenceHandle, byte[] buffer, TpmHandle hierarchy, out TkHashcheck validation) => throw Tpm2Device.NoTpm();
        public ISignatureUnion Sign(TpmHandle keyHandle, byte[] digest, ISigSchemeUnion inScheme, TkHashcheck validation) => throw Tpm2Device.NoTpm();
        public byte[] ActivateCredential(TpmHandle activateHandle, TpmHandle keyHandle, IdObject credentialBlob, byte[] secret) => throw Tpm2Device.NoTpm();
        public uint PcrRead(PcrSelection[] pcrSelectionIn, out PcrSelection[] pcrSelectionOut, out Tpm2bDigest[] pcrValues) => throw Tpm2Device.NoTpm();
        public byte GetCapability(Cap capability, uint property, uint propertyCount, out ICapabilitiesUnion capabilityData) => throw Tpm2Device.NoTpm();
        public NvPublic NvReadPublic(TpmHandle nvIndex, out byte[] nvName) => throw Tpm2Device.NoTpm();
        public byte[] NvRead(TpmHandle authHandle, TpmHandle nvIndex, ushort size, ushort offset) => throw Tpm2Device.NoTpm();
        public void EvictControl(TpmHandle auth, TpmHandle objectHandle, TpmHandle persistentHandle) => throw Tpm2Device.NoTpm();
        public void FlushContext(TpmHandle flushHandle) => throw Tpm2Device.NoTpm();
        public void Dispose() {}
    }
}
