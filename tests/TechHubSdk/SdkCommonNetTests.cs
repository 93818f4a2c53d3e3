using System.Data;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 074 (Torritix.TechHub.Sdk.Common_NET): the SDK helpers that run on any platform.
/// </summary>
public class SdkCommonNetTests
{
    [Fact]
    public void EnumValidatorPassesDeclaredValuesAndRejectsOthers()
    {
        Assert.Equal(DatatypeState.Enabled, EnumValidator.Validate(DatatypeState.Enabled));
        var e = Assert.Throws<ArgumentException>(() => EnumValidator.Validate((DatatypeState)0));
        Assert.Equal("DatatypeState does not contain 0", e.Message);
        Assert.False(EnumValidator.IsValid((CommodityType)999));
        // A flag combination that no member declares is not valid either.
        Assert.False(EnumValidator.IsValid(FileAttributes.ReadOnly | FileAttributes.Hidden));
    }

    [Fact]
    public void ParseToUtcTimeReadsUtcTimesAndRejectsOtherOffsetsAndTextThatIsNoTime()
    {
        // The data store's own format carries no offset and is read as UTC.
        var stored = "2024-01-01 12:00:00.250".ParseToUtcTime();
        Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 0, 250), stored.DateTime);
        Assert.Equal(TimeSpan.Zero, stored.Offset);
        Assert.Equal(stored, "2024-01-01T12:00:00.250Z".ParseToUtcTime());

        Assert.Throws<NotSupportedException>(() => "2024-01-01T12:00:00+02:00".ParseToUtcTime());
        Assert.Throws<NotSupportedException>(() => "yesterday".ParseToUtcTime());
        Assert.Throws<NotSupportedException>(() => ((string)null).ParseToUtcTime());
        Assert.False(DateTimeOffsetExtensions.TryParseToUtcTime("2024-01-01T12:00:00-05:00", out _));
    }

    [Fact]
    public void Sha512ValidatorAcceptsOnlyTheExactHash()
    {
        var data = Encoding.ASCII.GetBytes("abc");
        var hash = Convert.FromHexString(
            "ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a" +
            "2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f");

        SHA512Validator.Validate(hash, data);
        Assert.Throws<CryptographicException>(() => SHA512Validator.Validate(hash, Encoding.ASCII.GetBytes("abd")));
        Assert.Throws<CryptographicException>(() => SHA512Validator.Validate(hash[..32], data));
    }

    [Fact]
    public void JsonExtractorReadsTheValueAndWrapsEveryFailureInAJsonException()
    {
        var properties = "{\"Interval\":30,\"Retries\":2}".ExtractPropertiesFromJson<Dictionary<string, int>>();
        Assert.Equal(30, properties["Interval"]);

        var unreadable = Assert.Throws<JsonException>(() => "{\"Interval\":".ExtractPropertiesFromJson<Dictionary<string, int>>());
        Assert.NotNull(unreadable.InnerException);
        var mistyped = Assert.Throws<JsonException>(() => "{\"Interval\":\"soon\"}".ExtractPropertiesFromJson<Dictionary<string, int>>());
        Assert.NotNull(mistyped.InnerException);
    }

    [Fact]
    public void DisposableEnumerableHoldsOneSetOfItemsAndDisposesEachEvenPastAThrow()
    {
        var made = 0;
        var results = new DisposableEnumerable<Item>(Enumerable.Range(0, 3).Select(i => new Item(++made, throws: i == 0)));

        Assert.Equal(results.Select(r => r.Number), results.Select(r => r.Number));
        Assert.Equal(3, made);
        var items = results.ToList();
        results.Dispose();
        Assert.All(items, item => Assert.True(item.Disposed));
    }

    [Fact]
    public async Task SpinWaitEndsOnceTheConditionHoldsAndTimesOutOtherwise()
    {
        var calls = 0;
        var poll = TimeSpan.FromMilliseconds(10);
        await AsyncSpinWait.SpinWaitAsync(() => Task.FromResult(++calls == 3), poll, TimeSpan.FromSeconds(10), CancellationToken.None);
        Assert.Equal(3, calls);

        await Assert.ThrowsAsync<TimeoutException>(() =>
            AsyncSpinWait.SpinWaitAsync(() => Task.FromResult(false), poll, TimeSpan.FromMilliseconds(100), CancellationToken.None));
        // A condition that never completes is bound by the timeout too.
        await Assert.ThrowsAsync<TimeoutException>(() =>
            AsyncSpinWait.SpinWaitAsync(() => new TaskCompletionSource<bool>().Task, poll, TimeSpan.FromMilliseconds(100), CancellationToken.None));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
            AsyncSpinWait.SpinWaitAsync(() => Task.FromResult(false), new CancellationToken(true)));
    }

    [Fact]
    public void AByteArrayConditionFindsTheRowThatHoldsTheSameBlob()
    {
        using var db = new SqliteConnection("Data Source=:memory:");
        db.Open();
        using var create = db.CreateCommand();
        create.CommandText = "CREATE TABLE Items (Data BLOB); INSERT INTO Items VALUES (X'00FF27');";
        create.ExecuteNonQuery();

        var condition = SQLiteHelper.FormatParametersAndValues(new IDbDataParameter[] { new SqliteParameter("Data", new byte[] { 0x00, 0xFF, 0x27 }) }, "AND");
        using var select = db.CreateCommand();
        select.CommandText = $"SELECT COUNT(*) FROM Items WHERE {condition}";

        Assert.Equal(1L, select.ExecuteScalar());
    }

    [Fact]
    public void ADelegateToANativeMethodAskingForSetLastErrorKeepsTheErrorTheCallLeft()
    {
        // libc's close of no descriptor fails with EBADF (9), as a DllImport with SetLastError reports it.
        DelegateHelper.CreateDelegate(
            new DllImportAttribute("libc") { EntryPoint = "close", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true },
            out Close close);
        Marshal.SetLastPInvokeError(0);
        int result = close(-1);

        Assert.Equal((-1, 9), (result, Marshal.GetLastPInvokeError()));
    }

    private delegate int Close(int fd);

    private sealed class Item(int number, bool throws) : IDisposable
    {
        public int Number => number;

        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
            if (throws)
            {
                throw new IOException("handle already closed");
            }
        }
    }
}
