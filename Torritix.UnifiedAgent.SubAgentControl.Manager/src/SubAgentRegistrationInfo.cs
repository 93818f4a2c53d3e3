/*
 * Builds a description of one sub-agent from the registry values under a single key and compares
 * such descriptions with each other. The static constructor reads each property's DisplayName
 * attribute, and that text is the registry value name LoadRegistrationInfo looks up.
 * LoadRegistrationInfo turns the last key segment into the registration ID, rejects the whole
 * registration only when the executable path is absent, not a string or empty, and otherwise keeps
 * each property's initializer default whenever a raw value fails its check. The executable path is
 * validated lazily on read under a lock, and equality is keyed first on the registration ID, then
 * on the path and the loaded settings.
 */
namespace Torritix.UnifiedAgent.SubAgentControl.Manager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Security;
    using Torritix.UnifiedAgent.Common;
    using Microsoft;

    /// <summary>
    ///   Information about a subagent
    /// </summary>
    internal class SubAgentRegistrationInfo : ISubAgentRegistrationInfo, IEquatable<ISubAgentRegistrationInfo>
    {
        /// <summary>
        ///     List of acceptable value for Executable_Path in registry.
        /// </summary>
        private static readonly string _ExecutablePathValueName;

        /// <summary>
        ///     List of acceptable value for Execution_Context in registry.
        /// </summary>
        private static readonly string _ExecutionContextValueName;

        /// <summary>
        ///     List of acceptable value for Startup_Type in registry.
        /// </summary>
        private static readonly string _StartupTypeValueName;

        /// <summary>
        ///     List of acceptable value for Startup_Group in registry.
        /// </summary>
        private static readonly string _StartupGroupValueName;

        /// <summary>
        ///     List of acceptable value for Recovery_Action in registry.
        /// </summary>
        private static readonly string _RecoveryActionValueName;

        /// <summary>
        ///     List of acceptable value for Max_Recovery in registry.
        /// </summary>
        private static readonly string _MaxRecoveryValueName;

        /// <summary>
        ///     List of acceptable values for Allowed_API_Command in registry.
        /// </summary>
        private static readonly string _AllowedApiCommands;

        /// <summary>
        ///     List of acceptable value for Delay_Start_Time_s in registry.
        /// </summary>
        private static readonly string _DelayStartTimeInSeconds;

        /// <summary>
        /// May be null, since the constructor stores whatever it is given; every use in this class
        /// goes through the null-conditional operator.
        /// </summary>
        private readonly ILog _log;

        /// <summary>
        /// Serializes the executable path getter, so validation and the update of
        /// _didValidateExecutablePath run for one reader at a time.
        /// </summary>
        private readonly object _syncLock = new object();

        /// <summary>
        ///   The given value for executable path is considered valid or not.
        /// </summary>
        private bool _didValidateExecutablePath;

        /// <summary>
        ///   The given value for executable path.
        /// </summary>
        private string _executablePath;

        /// <summary>
        /// Resolves the registry value names once per type from the DisplayName attributes. Most
        /// attributes repeat the property name, but MaxRecoveryAttempts carries "MaxRecovery", so
        /// that is the registry value name the loader looks for.
        /// </summary>
        static SubAgentRegistrationInfo()
        {
            Type windowsEdrRegistrationInfoType = typeof(SubAgentRegistrationInfo);
            _ExecutablePathValueName = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(ExecutablePath))?.DisplayName;
            _ExecutionContextValueName = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(ExecutionContext))?.DisplayName;
            _StartupTypeValueName = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(StartupType))?.DisplayName;
            _StartupGroupValueName = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(StartupGroup))?.DisplayName;
            _RecoveryActionValueName = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(RecoveryAction))?.DisplayName;
            _MaxRecoveryValueName = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(MaxRecoveryAttempts))?.DisplayName;
            _AllowedApiCommands = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(AllowedApiCommands))?.DisplayName;
            _DelayStartTimeInSeconds = windowsEdrRegistrationInfoType.GetPropertyAttribute<DisplayNameAttribute>(nameof(DelayStartTimeInSeconds))?.DisplayName;
        }

        /// <summary>
        ///   Initializes a new instance of this class.
        /// </summary>
        /// <param name="log">
        ///   An intance of <see cref="ILog" /> representing a log sink. If this parameter is <see langword="null" />, no logging is
        ///   performed.
        /// </param>
        private SubAgentRegistrationInfo(ILog log)
        {
            // Kept for the warnings that the ExecutablePath getter writes during lazy validation.
            _log = log;
        }

        /// <summary>
        ///   The registration ID
        /// </summary>
        public Guid RegistrationId { get; private set; }

        /// <summary>
        ///   The full path to the executable.
        /// </summary>
        [DisplayName(nameof(ExecutablePath))]
        public string ExecutablePath
        {
            // Validation runs on a read, not on assignment, so the loader can store a raw registry
            // string and report problems only when the path is used.
            get
            {
                lock (this._syncLock)
                {
                    // The flag is set only after validation succeeds or reports a relative path.
                    // After any other error, the getter returns before setting it, so every later
                    // read validates again and logs the warning again.
                    if (!this._didValidateExecutablePath)
                    {
                        PathCheckErrorCodes pathCheckErrorCodes =
                            PathHelper.ValidateFilePath(this._executablePath);

                        if (pathCheckErrorCodes != PathCheckErrorCodes.NoError)
                        {
                            // A relative path is accepted with a warning and falls through to be
                            // marked validated and expanded below.
                            if (pathCheckErrorCodes == PathCheckErrorCodes.RelativePathNotAllowed)
                            {
                                this._log?.Warning(
                                    $"Relative path has been identified at \"{this._executablePath}\". " +
                                    "This path will be considered invalid in the upcoming releases.");
                            }
                            else
                            {
                                this._log?.Warning(
                                    $"{nameof(ExecutablePath)} is being ignored because {nameof(PathHelper.ValidateFilePath)} " +
                                    $"returned {pathCheckErrorCodes}.");

                                // Callers see an empty string instead of an exception; Equals uses
                                // an empty path as its own case.
                                return string.Empty;
                            }
                        }

                        this._didValidateExecutablePath = true;
                    }

                    // Path.GetFullPath resolves a relative path against the current working
                    // directory, so the stored value "agent\\a.exe" read while the working
                    // directory is C:\\Tools comes back as C:\\Tools\\agent\\a.exe. The expansion
                    // is recomputed on each read.
                    return Path.GetFullPath(this._executablePath);
                }
            }

            private set
            {
                // The string comparison is ordinal, so assigning an identical string keeps the
                // cached validation state, while any change, including only in letter case, forces
                // validation on the next read.
                if (this._executablePath != value)
                {
                    this._didValidateExecutablePath = false;
                    this._executablePath = value;
                }
            }
        }

        /// <summary>
        ///   Execution context.
        /// </summary>
        [DisplayName(nameof(ExecutionContext))]
        public ExecutionContext ExecutionContext { get; private set; } = ExecutionContext.LocalSystem;

        /// <summary>
        /// Startup type.
        /// </summary>
        [DisplayName(nameof(StartupType))]
        public StartupType StartupType { get; private set; } = StartupType.Manual;

        /// <summary>
        /// Startup group.
        /// </summary>
        [DisplayName(nameof(StartupGroup))]
        public StartupGroup StartupGroup { get; private set; } = StartupGroup.StandardAgent;

        /// <summary>
        ///   Recovery action.
        /// </summary>
        [DisplayName(nameof(RecoveryAction))]
        public RecoveryAction RecoveryAction { get; private set; } = RecoveryAction.NoAction;

        /// <summary>
        ///   Max recovery attempts.
        /// </summary>
        [DisplayName("MaxRecovery")]
        public int MaxRecoveryAttempts { get; private set; } = 3;

        /// <summary>
        ///     Delay start time in seconds.
        /// </summary>
        [DisplayName(nameof(DelayStartTimeInSeconds))]
        public int DelayStartTimeInSeconds { get; private set; } = 90;

        /// <summary>
        ///   Gets the allowed Unified Agent API command(s) that the given plugin relies on.
        /// </summary>
        [DisplayName(nameof(AllowedApiCommands))]
        public AllowedApiCommands AllowedApiCommands { get; private set; }

        /// <summary>
        ///   Full registry path; might be relative in some cases.
        /// </summary>
        public string RegistrationKey { get; private set; }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Only RegistrationId feeds the hash, which agrees with Equals because two instances
            // can compare equal only after their registration IDs match.
            return this.RegistrationId.GetHashCode();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A null obj, or one that does not implement the interface, fails the pattern and is
            // unequal.
            if (!(obj is ISubAgentRegistrationInfo otherInfo))
            {
                return false;
            }

            return this.Equals(otherInfo);
        }

        /// <inheritdoc />
        public bool Equals(ISubAgentRegistrationInfo otherInfo)
        {
            if (otherInfo == null)
            {
                return false;
            }

            // Reference equality short-circuits before any ExecutablePath read, which would
            // otherwise run validation.
            if (object.ReferenceEquals(this, otherInfo))
            {
                return true;
            }

            // Differing registration IDs settle the result without reading either path.
            if (!object.Equals(this.RegistrationId, otherInfo.RegistrationId))
            {
                return false;
            }
            else if (!string.IsNullOrEmpty(this.ExecutablePath))
            {
                // The path is compared case-insensitively with the culture-invariant rules, then
                // each enum and count. DelayStartTimeInSeconds and RegistrationKey are not
                // compared, so two infos that differ only in those are equal. Each ExecutablePath
                // read here can trigger validation on either instance.
                return this.ExecutablePath.Equals(otherInfo.ExecutablePath, StringComparison.InvariantCultureIgnoreCase)
                   && this.ExecutionContext == otherInfo.ExecutionContext
                   && this.StartupType == otherInfo.StartupType
                   && this.StartupGroup == otherInfo.StartupGroup
                   && this.RecoveryAction == otherInfo.RecoveryAction
                   && this.MaxRecoveryAttempts == otherInfo.MaxRecoveryAttempts
                   && this.AllowedApiCommands == otherInfo.AllowedApiCommands;
            }
            else
            {
                // This instance's path failed validation or is empty, so it equals the other only
                // when the other's path is also null or empty, whatever the other settings are.
                return string.IsNullOrEmpty(otherInfo.ExecutablePath);
            }
        }

        /// <inheritdoc />
        public static bool operator ==(SubAgentRegistrationInfo lhs, SubAgentRegistrationInfo rhs)
        {
            // Two null operands are equal and a null left operand never equals a non-null right
            // one.
            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }

                return false;
            }

            // With a SubAgentRegistrationInfo argument, overload resolution picks
            // Equals(ISubAgentRegistrationInfo), which returns false for a null right operand.
            return lhs.Equals(rhs);
        }

        /// <inheritdoc />
        public static bool operator !=(SubAgentRegistrationInfo lhs, SubAgentRegistrationInfo rhs)
        {
            // Defined through == so the two operators cannot disagree.
            return !(lhs == rhs);
        }

        /// <summary>
        ///   Loads and returns <see cref="SubAgentRegistrationInfo" /> at the given subkey path.
        /// </summary>
        /// <param name="registryWrapper">An intance of <see cref="IRegistryWrapper" />. Cannot be <see langword="null" />.</param>
        /// <param name="regKey">The subkey path. Cannot be <see langword="null" /> or empty.</param>
        /// <param name="logger">An intance of <see cref="ILog" />. Cannot be <see langword="null" />.</param>
        /// <returns>An instance of <see cref="SubAgentRegistrationInfo" />; <see langword="null" /> in case of a failure.</returns>
        public static SubAgentRegistrationInfo LoadRegistrationInfo(IRegistryWrapper registryWrapper, string regKey, ILog logger)
        {
            // The three requirements hold before any registry access; a failure here throws
            // instead of returning null.
            Requires.NotNull(registryWrapper, nameof(registryWrapper));
            Requires.NotNullOrEmpty(regKey, nameof(regKey));
            Requires.NotNull(logger, nameof(logger));

            // Trailing separators are removed so the stored RegistrationKey is normalized, for
            // example "Software\\X\\{id}\\" becomes "Software\\X\\{id}".
            string trimmedRegKey = regKey.TrimEnd('\\', '/');
            // RegKeyToGuidId splits on backslashes only and parses the last segment, so a key
            // whose last segment is not a Guid makes this method throw FormatException instead of
            // returning null.
            Guid registrationId = trimmedRegKey.RegKeyToGuidId();

            logger.Trace($"Loading registration info from: \"{trimmedRegKey}\"");

            // All values of the key are read in one call, and each setting below is looked up in
            // this dictionary by its DisplayName-derived name.
            IReadOnlyDictionary<string, object> values = registryWrapper.GetEnumeratedValues(trimmedRegKey, ExceptionCheckBehavior.SuppressValueError, logger);

            // No instance is built for a missing or empty key.
            if (values == null || values.Count == 0)
            {
                logger.Warning("GetEnumeratedValues returned null or empty!!");
                return null;
            }

            // Created before the values are parsed so the warnings below can include the
            // registration ID; the private setters are reachable from this static method.
            SubAgentRegistrationInfo registrationInfo = new SubAgentRegistrationInfo(logger) { RegistrationId = registrationId, RegistrationKey = trimmedRegKey };

            // Executable Path
            if (values.TryGetValue(_ExecutablePathValueName, out object rawValuePath))
            {
                // The executable path is the only setting whose failure makes the method return
                // null; a non-string value, an empty string or a missing value all do.
                if (rawValuePath is string stringValuePath)
                {
                    if (string.IsNullOrEmpty(stringValuePath))
                    {
                        logger.Warning($"{registrationInfo.RegistrationId}: Could not retrieve {_ExecutablePathValueName} from registry.");
                        return null;
                    }

                    // The given value is used even if it is relative; relative paths are reported when the path is validated.
                    registrationInfo.ExecutablePath = stringValuePath;
                }
                else
                {
                    logger.Warning($"{registrationInfo.RegistrationId}: Unexpected type for {_ExecutablePathValueName}.");
                    return null;
                }
            }
            else
            {
                logger.Warning($"{registrationInfo.RegistrationId}: Could not find {_ExecutablePathValueName}.");
                return null;
            }

            // Execution Context
            if (values.TryGetValue(_ExecutionContextValueName, out object rawValueExecutionContext))
            {
                // Enum.IsDefined checks the boxed registry value against the enum's declared
                // members; anything it rejects leaves the initializer default, LocalSystem.
                if (Enum.IsDefined(typeof(ExecutionContext), rawValueExecutionContext))
                {
                    registrationInfo.ExecutionContext = (ExecutionContext)rawValueExecutionContext;
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(ExecutionContext)}. Using default.");
                }
            }
            else
            {
                logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(ExecutionContext)}. Using default.");
            }

            // Startup Type
            if (values.TryGetValue(_StartupTypeValueName, out object rawValueStartupType))
            {
                // Parsed before the delay time because the delay value is read only for a Delayed
                // startup type.
                if (Enum.IsDefined(typeof(StartupType), rawValueStartupType))
                {
                    // Same check as for ExecutionContext; a rejected value leaves StartupType at
                    // Manual.
                    registrationInfo.StartupType = (StartupType)rawValueStartupType;
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(StartupType)}. Using default.");
                }
            }
            else
            {
                logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(StartupType)}. Using default.");
            }

            // Delay Start Time
            if (registrationInfo.StartupType is StartupType.Delayed)
            {
                // For any startup type other than Delayed, the registry value is not read and
                // DelayStartTimeInSeconds stays 90.
                if (values.TryGetValue(_DelayStartTimeInSeconds, out object rawValueDelayStartTime))
                {
                    if (rawValueDelayStartTime is int intValue)
                    {
                        // Only positive numbers are taken: 30 gives 30, while 0 or -5 keep the
                        // default 90.
                        if (intValue > 0)
                        {
                            registrationInfo.DelayStartTimeInSeconds = intValue;
                        }
                        else
                        {
                            logger.Trace($"{registrationInfo.RegistrationId}: {nameof(DelayStartTimeInSeconds)} should be greater or equal than 0. Using default.");
                        }
                    }
                    else
                    {
                        // A value that is not an int, such as a string, keeps the default 90.
                        logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(DelayStartTimeInSeconds)}. Using default.");
                    }
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(DelayStartTimeInSeconds)}. Using default.");
                }
            }

            // Startup Group
            if (values.TryGetValue(_StartupGroupValueName, out object rawValueStartupGroup))
            {
                // A rejected or missing value leaves StartupGroup at StandardAgent.
                if (Enum.IsDefined(typeof(StartupGroup), rawValueStartupGroup))
                {
                    registrationInfo.StartupGroup = (StartupGroup)rawValueStartupGroup;
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(StartupGroup)}. Using default.");
                }
            }
            else
            {
                logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(StartupGroup)}. Using default.");
            }

            // Recovery Action
            if (values.TryGetValue(_RecoveryActionValueName, out object rawValueRecoveryAction))
            {
                // Parsed before MaxRecovery because that value's handling depends on the recovery
                // action loaded here.
                if (Enum.IsDefined(typeof(RecoveryAction), rawValueRecoveryAction))
                {
                    registrationInfo.RecoveryAction = (RecoveryAction)rawValueRecoveryAction;
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(RecoveryAction)}. Using default.");
                }
            }
            else
            {
                logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(RecoveryAction)}. Using default.");
            }

            // Max Recovery
            if (values.TryGetValue(_MaxRecoveryValueName, out object rawValueMaxRecovery))
            {
                // Only an int value is considered; any other type keeps the default of 3.
                if (rawValueMaxRecovery is int intValue)
                {
                    // With no recovery action, the count is logged and ignored, and
                    // MaxRecoveryAttempts keeps 3.
                    if (registrationInfo.RecoveryAction == RecoveryAction.NoAction)
                    {
                        logger.Trace($"{registrationInfo.RegistrationId}: {nameof(MaxRecoveryAttempts)} "
                            + $"RecoveryAction was set to {nameof(RecoveryAction.NoAction)} hence ignoring the input value.");
                    }
                    else if (intValue == 0)
                    {
                        logger.Warning($"{registrationInfo.RegistrationId}: {nameof(MaxRecoveryAttempts)} RecoveryAction was set to {nameof(RecoveryAction.Restart)} "
                            + $"but {_MaxRecoveryValueName} is set to 0. This is equivalent to {nameof(RecoveryAction.NoAction)}");

                        // A count of zero turns a configured recovery action back into NoAction,
                        // while MaxRecoveryAttempts itself stays at 3.
                        registrationInfo.RecoveryAction = RecoveryAction.NoAction;
                    }
                    else if (intValue > 0 && intValue <= 3)
                    {
                        // Values 1 to 3 are stored as given; for example 5 or -1 fall to the next
                        // branch and keep 3.
                        registrationInfo.MaxRecoveryAttempts = intValue;
                    }
                    else
                    {
                        logger.Trace($"{registrationInfo.RegistrationId}: {nameof(MaxRecoveryAttempts)} "
                            + "should be greater or equal than 0 and less than equal to 3. Using default.");
                    }
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(MaxRecoveryAttempts)}. Using default.");
                }
            }
            else
            {
                logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(MaxRecoveryAttempts)}. Using default.");
            }

            // Allowed Uagent APIs
            if (values.TryGetValue(_AllowedApiCommands, out object rawValueAllowedApiCommands))
            {
                // HasFlag on AllowedAll is true when every bit of the raw value is also set in
                // AllowedAll, so any subset is accepted, including zero. A value with any other
                // bit leaves the property at its default zero value.
                if (AllowedApiCommands.AllowedAll.HasFlag((AllowedApiCommands)rawValueAllowedApiCommands))
                {
                    registrationInfo.AllowedApiCommands = (AllowedApiCommands)rawValueAllowedApiCommands;
                }
                else
                {
                    logger.Trace($"{registrationInfo.RegistrationId}: Invalid value set for {nameof(AllowedApiCommands)}. Using default.");
                }
            }
            else
            {
                logger.Trace($"{registrationInfo.RegistrationId}: Could not find {nameof(AllowedApiCommands)}. Using default.");
            }

            // Returned with every property either loaded from the registry or left at its
            // initializer default.
            return registrationInfo;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Reading ExecutablePath here goes through the validating getter, so formatting can
            // log warnings and shows an empty path when validation fails.
            StringBuilder builder = new StringBuilder();

            // The leading empty line places the block on its own lines when it is appended to a
            // log message.
            builder.AppendLine("");
            builder.AppendLine("******* SubAgentRegistrationInfo start");
            builder.AppendLine($"{nameof(this.RegistrationId)}      : {this.RegistrationId}");
            builder.AppendLine($"{nameof(this.ExecutablePath)}      : {this.ExecutablePath}");
            builder.AppendLine($"{nameof(this.StartupType)}         : {this.StartupType}");
            builder.AppendLine($"{nameof(this.StartupGroup)}        : {this.StartupGroup}");
            builder.AppendLine($"{nameof(this.ExecutionContext)}    : {this.ExecutionContext}");
            builder.AppendLine($"{nameof(this.RecoveryAction)}      : {this.RecoveryAction}");
            builder.AppendLine($"{nameof(this.MaxRecoveryAttempts)} : {this.MaxRecoveryAttempts}");

            // The delay is printed only for a Delayed startup type, matching the only case in
            // which the loader reads it.
            if (this.StartupType == StartupType.Delayed)
            {
                builder.AppendLine($"{nameof(this.DelayStartTimeInSeconds)} : {this.DelayStartTimeInSeconds}");
            }

            // RegistrationKey is not included in the text.
            builder.AppendLine($"{nameof(this.AllowedApiCommands)}  : {this.AllowedApiCommands}");
            builder.Append("******* SubAgentRegistrationInfo end");

            return builder.ToString();
        }
    }
}
