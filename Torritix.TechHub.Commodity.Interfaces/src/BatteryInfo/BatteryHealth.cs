using System;

namespace Torritix.TechHub.Commodity.BatteryInfo
{
    /// <summary>
    /// Snapshot of battery state; all four values are set only by the constructor and have no
    /// setters.
    /// </summary>
    public class BatteryHealth
    {
        /// <summary>
        /// AC Power Status
        /// </summary>
        public AcLineStatus AcLineStatus { get; }

        /// <summary>
        /// General health information for the battery
        /// </summary>
        public BatteryHealthInformation HealthInformation { get; }

        /// <summary>
        /// Failure code
        /// </summary>
        public PermanentFailureCode FailureInformation { get; }

        /// <summary>
        /// True if the battery exists
        /// </summary>
        public bool BatteryExisted { get; }


        /// <summary>
        /// Full constructor
        /// </summary>
        /// <param name="acLineStatus"></param>
        /// <param name="healthInformation"></param>
        /// <param name="failureInformation"></param>
        /// <param name="batteryExisted"></param>
        public BatteryHealth(AcLineStatus acLineStatus,
                BatteryHealthInformation healthInformation,
                PermanentFailureCode failureInformation,
                bool batteryExisted)
        {
            AcLineStatus = acLineStatus;
            HealthInformation = healthInformation;
            FailureInformation = failureInformation;
            BatteryExisted = batteryExisted;
        }

        /// <summary>
        /// Show the data in a human-readable format - implicitly invoked by WriteLine()
        /// </summary>
        /// <returns>String representing all data in the object</returns>
        public override string ToString()
        {
            // Enums print by member name, giving for example "AcLineStatus: Online,
            // HealthInformation: Good, FailureInformation: NoFailure, BatteryExisted: True".
            return $"{nameof(AcLineStatus)}: {AcLineStatus}, " +
                    $"{nameof(HealthInformation)}: {HealthInformation}, " +
                    $"{nameof(FailureInformation)}: {FailureInformation}, " +
                    $"{nameof(BatteryExisted)}: {BatteryExisted}"
                    ;
        }
    }
}
