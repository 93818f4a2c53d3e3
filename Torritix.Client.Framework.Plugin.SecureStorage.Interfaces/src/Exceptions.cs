/*
 * Defines the sealed, serializable exception types that secure storage raises when restoring,
 * backing up, rolling back or finalizing a database, when storage is used before it is
 * initialized, and when a TPM operation is unavailable. All but one follow the same pattern: a
 * parameterless constructor, a message constructor, and a two-argument constructor that builds a
 * fixed message around a database name and keeps the cause as InnerException. The not-initialized
 * type adds a fixed prefix instead, and the TPM type passes its message through unchanged.
 */
using System;
using System.Runtime.Serialization;
// ReSharper disable MemberCanBePrivate.Global

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The type is marked serializable and has a private serialization constructor, so the runtime
    /// can rebuild it, with message and inner exception, when it crosses a serialization boundary.
    /// </summary>
    [Serializable]
    public sealed class FailedToRestoreDatabaseFromBackupException : Exception
    {
        public FailedToRestoreDatabaseFromBackupException()
        {
        }

        public FailedToRestoreDatabaseFromBackupException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The name is put after a fixed prefix, so "orders" gives "Failed to restore database
        /// orders"; the caught exception stays reachable as InnerException.
        /// </summary>
        public FailedToRestoreDatabaseFromBackupException(string databaseName, Exception innerException)
            : base($"Failed to restore database {databaseName}", innerException)
        {
        }

        /// <summary>
        /// Private is enough because the class is sealed; the serialization runtime finds this
        /// constructor by reflection, and base Exception restores the message and inner exception.
        /// </summary>
        private FailedToRestoreDatabaseFromBackupException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class FailedToProcessBackupDatabaseException : Exception
    {
        public FailedToProcessBackupDatabaseException()
        {
        }

        public FailedToProcessBackupDatabaseException(string message)
            : base(message)
        {
        }

        public FailedToProcessBackupDatabaseException(string databaseName, Exception innerException)
            : base($"Failed to process backup database {databaseName}", innerException)
        {
        }

        private FailedToProcessBackupDatabaseException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class FailedToSetBackupTypeException : Exception
    {
        public FailedToSetBackupTypeException()
        {
        }

        public FailedToSetBackupTypeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The first argument is placed after "Failed to set backup type", so the value given here
        /// appears directly in the message text.
        /// </summary>
        public FailedToSetBackupTypeException(string databaseName, Exception innerException)
            : base($"Failed to set backup type {databaseName}", innerException)
        {
        }

        private FailedToSetBackupTypeException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class SecureStorageNotInitializedException : Exception
    {
        /// <summary>
        /// Uses a fixed message instead of the generic default, so even a bare throw explains the
        /// cause.
        /// </summary>
        public SecureStorageNotInitializedException()
            : base("Secure Storage has not been initialized yet")
        {
        }

        /// <summary>
        /// The caller's text is added after the fixed prefix, so "Call Initialize first." gives
        /// "Secure Storage has not been initialized yet. Call Initialize first."
        /// </summary>
        public SecureStorageNotInitializedException(string message)
            : base($"Secure Storage has not been initialized yet. {message}")
        {
        }

        private SecureStorageNotInitializedException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Unlike the single-string constructor, this one adds no prefix and passes the message
        /// through unchanged.
        /// </summary>
        public SecureStorageNotInitializedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    [Serializable]
    public sealed class FailedToRollbackDatabaseException : Exception
    {
        public FailedToRollbackDatabaseException()
        {
        }

        public FailedToRollbackDatabaseException(string message)
            : base(message)
        {
        }

        public FailedToRollbackDatabaseException(string databaseName, Exception innerException)
            : base($"Failed to process backup database {databaseName}", innerException)
        {
        }

        private FailedToRollbackDatabaseException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }


    [Serializable]
    public sealed class FailedToFinalizeRestoreDatabaseException : Exception
    {
        public FailedToFinalizeRestoreDatabaseException()
        {
        }

        public FailedToFinalizeRestoreDatabaseException(string message)
            : base(message)
        {
        }

        public FailedToFinalizeRestoreDatabaseException(string databaseName, Exception innerException)
            : base($"Failed to process backup database {databaseName}", innerException)
        {
        }

        private FailedToFinalizeRestoreDatabaseException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class UnavailableTpmOperationException : Exception
    {
        public UnavailableTpmOperationException()
        {
        }

        public UnavailableTpmOperationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Message and inner exception go to the base as they are; there is no database-name
        /// formatting here.
        /// </summary>
        public UnavailableTpmOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        private UnavailableTpmOperationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
