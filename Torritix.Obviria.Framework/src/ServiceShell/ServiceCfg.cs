using Torritix.Obviria.Configuration;

namespace Torritix.Obviria.ServiceShell.Configuration
{
    /// <summary>
    /// The update service's settings, kept in the registry under its service key; each value is
    /// named by its group and its name (UpdateSchedulerInterruptedOperations).
    /// </summary>
    public static class ServiceCfg
    {
        private const string ServiceKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Torritix\UpdateService\Service\";

        public static class UpdateScheduler
        {
            private const string Group = ServiceKey + nameof(UpdateScheduler);

            /// <summary>
            /// The JSON list of operations that were interrupted and are to be resumed.
            /// </summary>
            public static ConfigValue<string> InterruptedOperations
            {
                get => ConfigValue<string>.Read(Group + nameof(InterruptedOperations), string.Empty);
                set => ConfigValue<string>.Write(Group + nameof(InterruptedOperations), value);
            }
        }

        public static class BestKnownCfg
        {
            private const string Group = ServiceKey + nameof(BestKnownCfg);

            public static ConfigValue<bool> BkcCompliant => ConfigValue<bool>.Read(Group + nameof(BkcCompliant), false);

            public static ConfigValue<string> PenetrationRate => ConfigValue<string>.Read(Group + nameof(PenetrationRate), string.Empty);

            public static ConfigValue<string> NotInstalledBkcUpdatesJson => ConfigValue<string>.Read(Group + nameof(NotInstalledBkcUpdatesJson), string.Empty);
        }
    }
}
