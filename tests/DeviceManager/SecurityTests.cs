using System.Formats.Asn1;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security;

namespace Torritix.Tests.DeviceManager;

/// <summary>
/// The framework security types that the device manager rests on.
/// </summary>
public class SecurityTests
{
    [Fact]
    public void DeterministicGuidIsTheNameBasedUuidOfRfc4122()
    {
        var dns = new Guid("6ba7b810-9dad-11d1-80b4-00c04fd430c8");
        Assert.Equal(new Guid("2ed6657d-e927-568b-95e1-2665a8aea6a2"), DeterministicGuid.Create(dns, "www.example.com"));
        Assert.Equal(new Guid("88bc97ad-c8f5-5a9c-badc-e687205311e8"), DeterministicGuid.Create(dns, "Zürich"));
    }

    private static X509Certificate2 Root(string name, RSA key)
    {
        var request = new CertificateRequest($"CN={name}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
    }

    private static X509Certificate2 Leaf(X509Certificate2 root, string host)
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest($"CN={host}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        using var leaf = request.Create(root, DateTimeOffset.UtcNow.AddHours(-1), DateTimeOffset.UtcNow.AddDays(1), [1, 2, 3, 4]);
        return leaf.CopyWithPrivateKey(key);
    }

    /// <summary>The chain that TLS hands the callback: the server's certificate up to its root.</summary>
    private static X509Chain ChainOf(X509Certificate2 leaf, X509Certificate2 root)
    {
        var chain = new X509Chain();
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
        chain.ChainPolicy.CustomTrustStore.Add(root);
        Assert.True(chain.Build(leaf));
        return chain;
    }

    private static string Pin(X509Certificate2 cert) =>
        Convert.ToHexString(SHA256.HashData(cert.PublicKey.ExportSubjectPublicKeyInfo())).ToLowerInvariant();

    private static SubjectPublicKeyInfoHashes Pins(params string[] pins)
    {
        var hashes = new SubjectPublicKeyInfoHashes();
        hashes.Add(pins);
        return hashes;
    }

    [Fact]
    public void VerifierAcceptsAServerOnlyThroughAPinnedRoot()
    {
        using var rootKey = RSA.Create(2048);
        using var otherKey = RSA.Create(2048);
        using var root = Root("Pinned Root", rootKey);
        using var other = Root("Other Root", otherKey);
        using var leaf = Leaf(root, "devicesvcs.example");
        using var chain = ChainOf(leaf, root);
        // The system does not trust the root, so TLS reports chain errors.
        const SslPolicyErrors untrusted = SslPolicyErrors.RemoteCertificateChainErrors;

        // The device manager's verifier for its standard server: pins only.
        Assert.True(new SslCertVerifier { TrustedRootCerts = Pins(Pin(other), Pin(root)) }.ValidateRemoteCertificate(null, leaf, chain, untrusted));
        Assert.False(new SslCertVerifier { TrustedRootCerts = Pins(Pin(other)) }.ValidateRemoteCertificate(null, leaf, chain, untrusted));
        Assert.False(new SslCertVerifier { TrustedRootCerts = Pins(Pin(root)) }.ValidateRemoteCertificate(null, leaf, chain, untrusted | SslPolicyErrors.RemoteCertificateNameMismatch));
        Assert.False(new SslCertVerifier { TrustedRootCerts = Pins() }.ValidateRemoteCertificate(null, leaf, chain, untrusted));

        // A custom server's verifier also holds constraints, which the built chain must meet.
        Assert.True(new SslCertVerifier { TrustedRootCerts = Pins(Pin(root)), Constraints = new RootCertConstraints(Pins(Pin(root))) }
            .ValidateRemoteCertificate(null, leaf, chain, untrusted));
        Assert.False(new SslCertVerifier { TrustedRootCerts = Pins(Pin(root)), Constraints = new RootCertConstraints(Pins(Pin(other))) }
            .ValidateRemoteCertificate(null, leaf, chain, untrusted));
    }

    [Fact]
    public void RootConstraintsAskEveryChainOrAnyChainToEndAtAPinnedRoot()
    {
        using var rootKey = RSA.Create(2048);
        using var otherKey = RSA.Create(2048);
        using var root = Root("Pinned Root", rootKey);
        using var other = Root("Other Root", otherKey);
        using var leaf = Leaf(root, "devicesvcs.example");
        using var otherLeaf = Leaf(other, "devicesvcs.example");
        var mixed = new ValidationInfo([new CertInfo([leaf, root]), new CertInfo([otherLeaf, other])]);

        Assert.False(new RootCertConstraints(Pins(Pin(root))).Verify(mixed));
        Assert.True(new RootCertConstraints(Pins(Pin(root))) { RequireAllCerts = false }.Verify(mixed));
        Assert.False(new RootCertConstraints(Pins(Pin(root))) { RequireAllCerts = false }.Verify(new ValidationInfo([])));
    }

    private static (byte[] Info, string Algorithm, byte[] Signature) Parts(string pem)
    {
        var der = Convert.FromBase64String(pem[PemEncoding.Find(pem).Base64Data]);
        var reader = new AsnReader(der, AsnEncodingRules.DER).ReadSequence();
        var info = reader.ReadEncodedValue().ToArray();
        var algorithm = reader.ReadSequence().ReadObjectIdentifier();
        return (info, algorithm, reader.ReadBitString(out _));
    }

    [Fact]
    public void SigningRequestCarriesTheSubjectAndKeyAndIsSignedAsItsAlgorithmNames()
    {
        using var rsa = RSA.Create(3072);
        var properties = new CertProperties { IssueTo = "ABC1234", Organization = "example.org", Title = "Agent Device Identity Certificate", Description = "" };
        var factory = new CertificateSigningRequestFactory();

        // As the registration asks for its device identity certificate.
        var pem = factory.CreateCsr(properties, rsa, SigningAlgorithmType.Rsa3072Sha512, true).PublicPem;
        var request = CertificateRequest.LoadSigningRequestPem(pem, HashAlgorithmName.SHA512, CertificateRequestLoadOptions.UnsafeLoadCertificateExtensions);
        Assert.Equal("CN=ABC1234, T=Agent Device Identity Certificate, O=example.org", request.SubjectName.Name);
        Assert.Equal(rsa.ExportSubjectPublicKeyInfo(), request.PublicKey.ExportSubjectPublicKeyInfo());
        var usage = Assert.Single(request.CertificateExtensions, e => e.Oid!.Value == "2.5.29.15");
        Assert.True(usage.Critical);
        Assert.Equal(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, new X509KeyUsageExtension(usage, true).KeyUsages);
        var enhanced = Assert.Single(request.CertificateExtensions, e => e.Oid!.Value == "2.5.29.37");
        Assert.Equal("1.3.6.1.5.5.7.3.2", Assert.Single(new X509EnhancedKeyUsageExtension(enhanced, false).EnhancedKeyUsages.Cast<Oid>()).Value);
        var (info, algorithm, signature) = Parts(pem);
        Assert.Equal("1.2.840.113549.1.1.13", algorithm);
        Assert.True(rsa.VerifyData(info, signature, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1));

        // The enhanced registration's requests: PSS over SHA-384, and no client extensions unless asked.
        pem = factory.CreateCsr(properties, rsa, SigningAlgorithmType.Enhanced, false).PublicPem;
        Assert.Empty(CertificateRequest.LoadSigningRequestPem(pem, HashAlgorithmName.SHA384, CertificateRequestLoadOptions.UnsafeLoadCertificateExtensions).CertificateExtensions);
        (info, algorithm, signature) = Parts(pem);
        Assert.Equal("1.2.840.113549.1.1.10", algorithm);
        Assert.True(rsa.VerifyData(info, signature, HashAlgorithmName.SHA384, RSASignaturePadding.Pss));
    }

    [Fact]
    public void PathRedirectionIsFoundInAnyPartOfThePath()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "redirection-" + Guid.NewGuid())).FullName;
        var real = Directory.CreateDirectory(Path.Combine(folder, "real")).FullName;
        var linked = Path.Combine(folder, "linked");
        Directory.CreateSymbolicLink(linked, real);
        var dangling = Path.Combine(real, "store.db");
        File.CreateSymbolicLink(dangling, Path.Combine(folder, "elsewhere.db"));

        Assert.Equal(PathRedirectionReturn.PathRedirectionSuccess, PathHelper.CheckPathRedirection(Path.Combine(real, "new.db")));
        Assert.Equal(PathRedirectionReturn.PathRedirectionDetected, PathHelper.CheckPathRedirection(Path.Combine(linked, "new.db")));
        // A link to a file that is not there yet would send the first write elsewhere.
        Assert.Equal(PathRedirectionReturn.PathRedirectionDetected, PathHelper.CheckPathRedirection(dangling));
        Assert.Equal(PathRedirectionReturn.PathRedirectionInvalidPath, PathHelper.CheckPathRedirection("store\0.db"));
    }
}
