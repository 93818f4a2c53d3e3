using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Torritix.Client.Framework.Security;
using Torritix.TechHub.Common;
using InstrumentationDataManagerPlugin = Torritix.TechHub.DataManager.InstrumentationDataManager;

namespace Torritix.Tests.InstrumentationDataManager;

/// <summary>
/// 029: the SMI policies that restrict collection on a model's BIOS versions, and the signed configuration file that
/// may bring newer ones.
/// </summary>
public class SmiPolicyTests
{
    [Fact]
    public void PolicyRowMatchesEveryVersionOnlyLowerVersionsOrOnlyTheSameVersion()
    {
        SmiAction? Match(string row, string bios) => InstrumentationDataManagerPlugin.MatchRow(Version.Parse(bios), SmiAction.Throttle, row);

        Assert.Equal(SmiAction.Throttle, Match("*", "1.0"));
        Assert.Equal(SmiAction.Throttle, Match("<1.5", "1.4.9"));
        Assert.Null(Match("<1.5", "1.5"));
        Assert.Equal(SmiAction.Throttle, Match("1.5", "1.5"));
        Assert.Null(Match("1.5", "1.5.0"));
    }

    [Fact]
    public void SignedConfigurationVerifiesOnlyWhenATrustedCertificateSignedItUnchanged()
    {
        using var trustedKey = RSA.Create(2048);
        using var otherKey = RSA.Create(2048);
        using var trusted = new CertificateRequest("CN=Trusted", trustedKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        var verifier = new JsonSigningVerifier(VerifierOption.DefaultOption, [trusted]);

        static string Encode(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        static string Sign(RSA key, string payload)
        {
            var signed = Encode(Encoding.UTF8.GetBytes("{\"alg\":\"RS256\"}")) + "." + Encode(Encoding.UTF8.GetBytes(payload));
            return signed + "." + Encode(key.SignData(Encoding.ASCII.GetBytes(signed), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        int Verify(string content, out string? payload)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, content);
            using (var locked = new FileLock(file, PathCheckOption.NoPathCheck, true))
            {
                var result = verifier.Verify(locked, out payload, true);
                File.Delete(file);
                return result;
            }
        }

        Assert.Equal(JsonSigningVerifier.Success, Verify(Sign(trustedKey, "{\"Version\":\"2\"}"), out var payload));
        Assert.Equal("{\"Version\":\"2\"}", payload);

        Assert.Equal(JsonSigningVerifier.InvalidSignature, Verify(Sign(otherKey, "{\"Version\":\"2\"}"), out payload));
        Assert.Null(payload);
        var parts = Sign(trustedKey, "{\"Version\":\"2\"}").Split('.');
        Assert.Equal(JsonSigningVerifier.InvalidSignature, Verify($"{parts[0]}.{Encode(Encoding.UTF8.GetBytes("{\"Version\":\"3\"}"))}.{parts[2]}", out _));
        Assert.Equal(JsonSigningVerifier.Malformed, Verify("{\"Version\":\"2\"}", out _));
    }
}
