using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections.Concurrent;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /*
    * Avoid specific types when possible.
    * Each value maps to the type of thing one would use to call
    * a get method.Unfortunatly this results in some, like fan,
    * to be very specific by including a parameter.
    * As no other CPS classes have been written for data type,
    * please add any new Key values below with a brief description:
    *
    * (string, int, FanState): IFan (key1 = String name, 
    * key2 = int speed, key3 = FanState enum).
    * (string, uint): IBattery (key1 = string device name, 
    * key2 = uint  battery tag).
    * 
    */

    public static class CpsCache
    {
        /// <summary>
        /// Fan entries never expire; they last until Clear. A factory returning null is not stored,
        /// so it is asked again next time.
        /// </summary>
        private static readonly ConcurrentDictionary<(string, int, FanState?), object> _cacheMapFan
            = new();

        private static readonly ConcurrentDictionary<(string, uint), object> _cacheMapBattery
            = new();

        /// <summary>
        /// Each SoC power entry carries its own timer, set on write, unlike the single shared
        /// battery timestamp.
        /// </summary>
        private static readonly ConcurrentDictionary<(string, uint), (CacheTimer expiryTimer, object value)> _cacheMapSocPower
            = new();

        // The CPS class already caches IBattery calls for 1 second, this value to match it
        // the class calls IBattery.GetBattery and GetBattery(uint BatteryInformationRequest), 
        // they are both on the same millisecond when called in quick succession,
        // so it should fit nicely.
        public const int BatteryDataExpiryInterval = 1000;
        /// <summary>
        /// Shared by every battery key, so a refresh of one key makes all keys look fresh for the
        /// next interval.
        /// </summary>
        private static int _lastBatteryDataRetrievalTick;

        // Added to cover commonly needed supplemental Soc data, 
        // such as IPowerLimit(ApplyPowerLimit) being called multiple times
        // a second by various plugins.
        public const int SocPowerDataExpiryInterval = 1000;

        internal static T CacheGetOrAdd<T>(this IFan f, (string name, int speed, FanState? fanState) key, Func<(string name, int speed, FanState? fanState), object> valueFactory)
        {
            if (_cacheMapFan.TryGetValue((key.name, key.speed, key.fanState), out object value))
                return (T)value;

            var newValue = (T)valueFactory((key.name, key.speed, key.fanState));
            if (newValue != null) _cacheMapFan.TryAdd((key.name, key.speed, key.fanState), newValue);
            return newValue;
        }

        /// <summary>
        /// After expiry, any key forces the factory call and resets the shared tick, even when the
        /// value is null.
        /// </summary>
        internal static T CacheGetOrUpdate<T>(this IBattery b, (string device, uint tag) key, Func<(string device, uint tag), object> valueFactory,
            int expiryInterval = BatteryDataExpiryInterval)
        {
            if (!IsCacheExpired(expiryInterval) && _cacheMapBattery.TryGetValue((key.device, key.tag), out object value))
                return (T)value;

            var newValue = (T)valueFactory((key.device, key.tag));
            if (newValue != null) CacheUpdate(b, (key.device, key.tag), newValue);
            _lastBatteryDataRetrievalTick = Environment.TickCount;
            return newValue;
        }

        internal static T CacheGetOrUpdate<T>(this ISocPower b, (string device, uint reserved) key, Func<(string device, uint reserved), object> valueFactory)
        {
            (CacheTimer expiryTimer, object value) cache;

            if (_cacheMapSocPower.TryGetValue((key.device, key.reserved), out cache)
                     && !cache.expiryTimer.IsExpired())
                return (T)cache.value;

            var newValue = (T)valueFactory((key.device, key.reserved));
            if (newValue != null) CacheUpdate(b, (key.device, key.reserved), newValue);
            return newValue;
        }

        /// <summary>
        /// Subtraction of two TickCount values stays correct across the int wraparound, about every
        /// 24.9 days.
        /// </summary>
        private static bool IsCacheExpired(int expiryInterval) =>
            Environment.TickCount - _lastBatteryDataRetrievalTick >= expiryInterval;

        internal static void CacheUpdate(this IBattery b, (string device, uint tag) key, object value) =>
            _cacheMapBattery.AddOrUpdate((key.device, key.tag), value, (k, v) => value);

        internal static void CacheUpdate(this ISocPower b,
            (string device, uint reserved) key, object value)
        {
            var timer = new CacheTimer(SocPowerDataExpiryInterval);
            // A new timer is made per write, so the expiry is counted from the last update, not
            // the first insert.
            _cacheMapSocPower.AddOrUpdate((key.device, key.reserved), (timer, value), (k, v) => (timer, value));
        }

        /// <summary>
        /// SoC power entries are never cleared here; they age out only through their timers.
        /// </summary>
        public static void Clear(Type ProviderType)
        {
            switch (ProviderType)
            {
                case var t when typeof(IFan).IsAssignableFrom(t):
                    _cacheMapFan.Clear();
                    return;
                case var t when typeof(IBattery).IsAssignableFrom(t):
                    _cacheMapBattery.Clear();
                    return;
            }
            return;
        }

        public static void Clear()
        {
            _cacheMapFan.Clear();
            _cacheMapBattery.Clear();
        }
    }

    public class CacheTimer
    {
        private int _lastDataRetrievalTick;
        private uint _expiryInterval;

        public CacheTimer(uint expiryInterval)
        {
            _expiryInterval = expiryInterval;
            UpdateLastRetrievalTick();
        }

        private void UpdateLastRetrievalTick() => _lastDataRetrievalTick = Environment.TickCount;

        /// <summary>
        /// The int difference is compared with a uint, so both widen to long. A negative difference
        /// after wraparound never reaches the interval, and the entry would never expire.
        /// </summary>
        public bool IsExpired() => Environment.TickCount - _lastDataRetrievalTick >= _expiryInterval;
    }
}
