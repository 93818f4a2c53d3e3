using System;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// How far the service's clock is from this machine's, as its last answer told.
    /// </summary>
    public sealed class ServerOffsetCacheHelper
    {
        public static ServerOffsetCacheHelper Instance { get; } = new ServerOffsetCacheHelper();

        private TimeSpan? _serverOffset;

        public TimeSpan? GetServerOffset() => _serverOffset;

        public void SetServerTime(DateTimeOffset? serverTime)
        {
            if (serverTime.HasValue)
            {
                _serverOffset = serverTime.Value - DateTimeOffset.UtcNow;
            }
        }
    }
}
