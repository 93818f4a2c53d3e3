/*
 * Describes how secure storage is protected: a context type, an encryption type, a hardware
 * security type and optional key entropy kept in a ProtectedByteArray with LocalMachine scope. The
 * constructor rejects enum values that are not named members, and it rejects TPM hardware unless
 * the context is HardwareOptional or HardwareRequired. KeyEntropy decrypts the stored entropy into
 * a new PinnedArray on each read and is null when no entropy was given. Serialization writes the
 * three settings and the protected entropy under fixed keys, and Dispose releases the entropy
 * once.
 */
using System;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Exceptions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security.Cryptography;
// ReSharper disable MemberCanBePrivate.Global

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    [SuppressMessage("Design", "CA1032:Implement standard exception constructors", Justification = "The justification of less strict types of exceptions.")]
    [Serializable]
    public class SecurityContext : ISecurityContext, IDisposable, ISerializable
    {
        /// <summary>
        /// Stays null when the constructor gets no entropy, and every reader of it checks for that.
        /// </summary>
        private readonly ProtectedByteArray _ProtectedEntropy;
        private bool disposedValue;

        [SupportedOSPlatform("windows")]
        public SecurityContext(SecurityContextType contextType, EncryptionType encryptionType,
            HardwareSecurityType hardwareType, byte[]? keyEntropy = null)
        {
            // Enum.IsDefined rejects integers cast to the enum that match no named member, such as
            // (EncryptionType)99, before any field is assigned.
            if (!Enum.IsDefined(typeof(SecurityContextType), contextType))
                throw new ArgumentException("Not a valid security context type", nameof(contextType));
            if (!Enum.IsDefined(typeof(EncryptionType), encryptionType))
                throw new ArgumentException("Not a valid encryption type", nameof(encryptionType));
            if (!Enum.IsDefined(typeof(HardwareSecurityType), hardwareType))
                throw new ArgumentException("Not a valid hardware security type", nameof(hardwareType));

            // The three settings are assigned before the combination check below. A Tpm hardware
            // type passes only with HardwareOptional or HardwareRequired, and any other context
            // type throws InValidContextException with all three values.
            ContextType = contextType;
            EncryptionType = encryptionType;
            HardwareSecurityType = hardwareType;
            if (keyEntropy != null)
                _ProtectedEntropy =
                    new ProtectedByteArray(keyEntropy, null, DataProtectionScope.LocalMachine); //NOSONAR - This is intentional for this use case.

            // intercept this combination of input and throw a consistent exception.
            if (hardwareType == HardwareSecurityType.Tpm &&
                contextType != SecurityContextType.HardwareOptional &&
                contextType != SecurityContextType.HardwareRequired)
                throw new InValidContextException(contextType, encryptionType, hardwareType);
        }

        /// <summary>
        /// Private setters, so the three settings are fixed once a constructor has run.
        /// </summary>
        public SecurityContextType ContextType { get; private set; }

        public EncryptionType EncryptionType { get; private set; }

        public HardwareSecurityType HardwareSecurityType { get; private set; }

        /// <summary>
        /// Returns null when there is no entropy; otherwise each read decrypts again and returns a
        /// new PinnedArray.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public PinnedArray<byte>? KeyEntropy =>
            _ProtectedEntropy != null 
                ? new PinnedArray<byte>(_ProtectedEntropy.ToDecryptedBytes()) 
                : null;


        // deserialization constructor
        protected SecurityContext(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            ContextType = (SecurityContextType)info.GetValue("ContextType", typeof(SecurityContextType));
            EncryptionType = (EncryptionType)info.GetValue("EncryptionType", typeof(EncryptionType));
            HardwareSecurityType = (HardwareSecurityType)info.GetValue("HardwareSecurityType", typeof(HardwareSecurityType));
            // The key is "_protectedEntropy" with a lowercase p, unlike the field name; it must
            // match the key written in GetObjectData, not the field.
            _ProtectedEntropy = (ProtectedByteArray)info.GetValue("_protectedEntropy", typeof(ProtectedByteArray));
        }

        // custom serialization method
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            info.AddValue("ContextType", ContextType);
            info.AddValue("EncryptionType", EncryptionType);
            info.AddValue("HardwareSecurityType", HardwareSecurityType);
            // Written even when the field is null, so a context serialized without entropy comes
            // back with KeyEntropy null.
            info.AddValue("_protectedEntropy", _ProtectedEntropy, typeof(ProtectedByteArray));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag stops a second release; the null check below is needed because entropy is
            // optional.
            if (!disposedValue)
            {
                if (_ProtectedEntropy != null)
                    _ProtectedEntropy.Dispose();
                disposedValue = true;
            }
        }
        ~SecurityContext()
        {
            // The finalizer path passes false, but the same release runs, because the disposing
            // flag is not checked.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Once the entropy is released explicitly, the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
    }
}
