// Stand-in for the TPM 2.0 device and its software stack (namespace Tpm2Lib), which this machine
// lacks: there is no TPM here, so connecting to a device throws, as it does on a machine without one,
// and every command on the TPM throws the same way. The key and policy types only hold what callers
// pass to them. Only the members that the secure storage plugin calls are here.
namespace Tpm2Lib
{
    public enum Behavior { Default, DebugNoUnique }
    public enum Su { Clear, State }
    public enum TpmAlgId { Null, Sha1, Sha256, Aes, Cfb }
    public enum TpmCc { Create, CreatePrimary, Load, Unseal, EvictControl, RsaEncrypt, RsaDecrypt }
    public enum TpmSe { Hmac, Policy, Trial }
    public enum TpmRh : uint { Owner = 0x40000001 }
    [Flags] public enum ObjectAttr : uint { None = 0, FixedTPM = 2, FixedParent = 0x10, SensitiveDataOrigin = 0x20, UserWithAuth = 0x40, NoDA = 0x400, Restricted = 0x10000, Decrypt = 0x20000 }
    public abstract class Tpm2Device : IDisposable { internal static Exception NoTpm() => new InvalidOperationException("There is no TPM on this machine."); public virtual void Connect() => throw NoTpm(); public virtual void PowerCycle() => throw NoTpm(); public void Dispose() {} }
    public class TcpTpmDevice : Tpm2Device { public TcpTpmDevice(string serverName, int port, bool stopTpm = false, bool oldStyleConnection = false) {} public void SetSocketTimeout(int seconds) {} }
    public class TbsDevice : Tpm2Device { public TbsDevice(bool hasRM = true) {} }
    public class TpmHandle { public uint handle; public static TpmHandle Persistent(int handleIndex) => new TpmHandle { handle = 0x81000000u + (uint)handleIndex }; public byte[] Auth { get; private set; } public void SetAuth(byte[] authValue) { Auth = authValue; } public static implicit operator TpmHandle(TpmRh rh) => new TpmHandle { handle = (uint)rh }; }
    public class AuthSession : TpmHandle { public void RunPolicy(Tpm2 tpm, PolicyTree policyTree, string branchToEvaluate = null, bool allowPolicyBranchTrial = false) => throw Tpm2Device.NoTpm(); }
    public class Tpm2Helpers { public bool IsImplemented(TpmCc commandCode) => throw Tpm2Device.NoTpm(); }
    public class TpmHash { public byte[] HashData; public static implicit operator byte[](TpmHash h) => h?.HashData; }
    public abstract class PolicyAce { public string BranchId; public static implicit operator PolicyAce(string branchName) => new TpmPolicyAuthValue { BranchId = branchName }; }
    public class TpmPolicyAuthValue : PolicyAce {}
    public class PolicyTree { public PolicyTree(TpmAlgId hashAlg) {} public void Create(PolicyAce[] policyBranch) {} public TpmHash GetPolicyDigest() => throw Tpm2Device.NoTpm(); }
    public interface IPublicParmsUnion {} public interface IPublicIdUnion {} public interface IKeyedhashSchemeUnion {} public interface IAsymSchemeUnion {}
    public class TpmPublic { public TpmPublic(TpmAlgId nameAlg, ObjectAttr objectAttributes, byte[] authPolicy, IPublicParmsUnion parameters, IPublicIdUnion unique) { this.unique = unique; } public IPublicIdUnion unique; }
    public class KeyedhashParms : IPublicParmsUnion { public KeyedhashParms(IKeyedhashSchemeUnion scheme) {} }
    public class NullSchemeKeyedhash : IKeyedhashSchemeUnion {}
    public class Tpm2bDigestKeyedhash : IPublicIdUnion { public Tpm2bDigestKeyedhash() {} public Tpm2bDigestKeyedhash(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; }
    public class Tpm2bPublicKeyRsa : IPublicIdUnion { public Tpm2bPublicKeyRsa(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; }
    public class SymDefObject { public SymDefObject() {} public SymDefObject(TpmAlgId algorithm, ushort keyBits, TpmAlgId mode) {} }
    public class NullAsymScheme : IAsymSchemeUnion {}
    public class SchemeOaep : IAsymSchemeUnion { public SchemeOaep(TpmAlgId hashAlg) {} }
    public class RsaParms : IPublicParmsUnion { public RsaParms(SymDefObject symmetric, IAsymSchemeUnion scheme, ushort keyBits, uint exponent) {} }
    public class SensitiveCreate { public SensitiveCreate(byte[] userAuth, byte[] data) {} }
    public class CreationData {} public class TkCreation {} public class PcrSelection {}
    public class TpmPrivate { public TpmPrivate(byte[] buffer) { this.buffer = buffer; } public byte[] buffer; }
    public class Tpm2 : IDisposable
    {
        private readonly Tpm2Device _device;
        public Tpm2(Tpm2Device device, Behavior behavior = Behavior.Default) { _device = device; }
        public Tpm2Helpers Helpers = new Tpm2Helpers();
        public Tpm2 this[AuthSession session] => this;
        public Tpm2Device _GetUnderlyingDevice() => _device;
        public Tpm2 _AllowErrors() => this;
        public void Startup(Su startupType) => throw Tpm2Device.NoTpm();
        public byte[] GetRandom(ushort bytesRequested) => throw Tpm2Device.NoTpm();
        public TpmPrivate Create(TpmHandle parentHandle, SensitiveCreate inSensitive, TpmPublic inPublic, byte[] outsideInfo, PcrSelection[] creationPCR, out TpmPublic outPublic, out CreationData creationData, out byte[] creationHash, out TkCreation creationTicket) => throw Tpm2Device.NoTpm();
        public TpmHandle CreatePrimary(TpmHandle primaryHandle, SensitiveCreate inSensitive, TpmPublic inPublic, byte[] outsideInfo, PcrSelection[] creationPCR, out TpmPublic outPublic, out CreationData creationData, out byte[] creationHash, out TkCreation creationTicket) => throw Tpm2Device.NoTpm();
        public TpmHandle Load(TpmHandle parentHandle, TpmPrivate inPrivate, TpmPublic inPublic) => throw Tpm2Device.NoTpm();
        public AuthSession StartAuthSessionEx(TpmSe sessionType, TpmAlgId authHash, int nonceCallerSize = 0) => throw Tpm2Device.NoTpm();
        public byte[] Unseal(TpmHandle itemHandle) => throw Tpm2Device.NoTpm();
        public byte[] RsaEncrypt(TpmHandle keyHandle, byte[] message, IAsymSchemeUnion inScheme, byte[] label) => throw Tpm2Device.NoTpm();
        public byte[] RsaDecrypt(TpmHandle keyHandle, byte[] cipherText, IAsymSchemeUnion inScheme, byte[] label) => throw Tpm2Device.NoTpm();
        public void EvictControl(TpmHandle auth, TpmHandle objectHandle, TpmHandle persistentHandle) => throw Tpm2Device.NoTpm();
        public void FlushContext(TpmHandle flushHandle) => throw Tpm2Device.NoTpm();
        public void Dispose() {}
    }
}
