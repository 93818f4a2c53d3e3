using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Torritix.ModelManagement.Framework.AudioProcessing
{

    /// <summary>
    /// A read-only, normalized representation of an audio file.
    /// Currently, this object is drawn from the byte array (float)
    /// of the file, alongside the language associated with the file.
    /// </summary>
    public record Audio
    {
        /// <summary>
        /// Storage class for the class' read-only data member.
        /// <para>Backing member for <see cref="Data"/>.</para>
        /// </summary>
        private readonly float[] _data;

        /// <summary>
        /// A read-only array containing the original byte array of the audio file.
        /// <para>Backed by <see cref="_data"/>.</para>
        /// </summary>
        public float[] Data
        {
            get => _data;
            private init => _data = value;
        }

        /// <summary>
        /// Storage class for the class' read-only data member.
        /// <para>Backing member for <see cref="Language"/>.</para>
        /// </summary>
        private readonly string _language;

        /// <summary>
        /// A read-only property containing the language of the audio file.
        /// <para>Backed by <see cref="_language"/>.</para>
        /// </summary>
        public string Language
        {
            get => _language;
            private init => _language = value;
        }

        private const int SamplingRate = 16000;
        private const int Channels = 1;

        /// <summary>
        /// This lets Newtonsoft.Json call the private constructor, matching its parameters by name
        /// to Data and Language.
        /// </summary>
        [JsonConstructor]
        private Audio(float[] data, string language)
        {
            Data = data;
            Language = language;
        }

        /// <summary>
        /// Loads the contents of an audio file as byte array,
        /// and stores it as a self-normalized structure with
        /// the input language of the file.
        /// </summary>
        /// <param name="fileBytes">
        /// The byte array of the file to load in memory.
        /// </param>
        /// <param name="language">
        /// A variable representing the language of the file.
        /// This should be filled using 
        /// (e.g.) <see cref="System.Globalization.CultureInfo.Name"/>.
        /// </param>
        /// <returns>
        /// A read-only object containing the data of the file.
        /// </returns>
        public static Audio Load(byte[] fileBytes, string language)
        {
            using TemporaryFile tempStorage = TemporaryFile.Create(fileBytes);
            // The reader is disposed inside Load before tempStorage is disposed, so the file is
            // closed before it is deleted.
            return Load(tempStorage.FileName, language);
        }

        /// <summary>
        /// Loads the contents of an audio file as a file,
        /// and stores it as a self-normalized structure with
        /// the input language of the file.
        /// </summary>
        /// <param name="filePath">
        /// The path to the file in the local filesystem.
        /// </param>
        /// <param name="language">
        /// A variable representing the language of the file.
        /// This should be filled using 
        /// (e.g.) <see cref="System.Globalization.CultureInfo.Name"/>.
        /// </param>
        /// <returns>
        /// A read-only object containing the data of the file.
        /// </returns>
        public static Audio Load(string filePath, string language)
        {
            // AudioFileReader is both a WaveStream and an ISampleProvider, as the generic
            // constraint requires, and it is disposed once the samples are copied.
            using var reader = new AudioFileReader(filePath);
            return LoadFromSampleProvider(reader, language);
        }

        private static Audio LoadFromSampleProvider<T>(T reader, string language)
            where T : WaveStream, ISampleProvider
        {
            // Explanation of the sampling code is taken from:
            // https://stackoverflow.com/a/53955254
            // Normalize the channel count
            ISampleProvider GetProvider(ISampleProvider original)
            {
                // We do not know how to handle >2 channels
                if (original.WaveFormat.Channels > 2)
                {
                    // More than two channels always throws.
                    throw new InvalidOperationException(
                        $"Can't handle {original.WaveFormat.Channels} channels");
                }

                // Short-circuit if necessary
                if (original.WaveFormat.Channels == 1
                    && original.WaveFormat.SampleRate == SamplingRate)
                {
                    return original;
                }

                // Convert to 1 channel
                if (original.WaveFormat.Channels == 2)
                {
                    // Stereo is mixed down with both channels at half weight, so the result is
                    // their average.
                    original = original.ToMono(0.5f, 0.5f);
                }

                // Short-circuit if possible
                if (original.WaveFormat.SampleRate == SamplingRate)
                {
                    return original;
                }

                // Resampling happens only when the rate still differs from 16 kHz after the
                // channel step.
                return new WdlResamplingSampleProvider(original, SamplingRate);
            }

            // Normalize the sample rate
            ISampleProvider providerOfSameChannelCount = GetProvider(reader);

            // Make sure the capacity accounts for overflows
            int arrCapacity = (int)Math.Ceiling(
                reader.TotalTime.TotalSeconds * SamplingRate);

            // The length is the duration times 16000, rounded up: 2.5 s gives 40000 samples, and
            // 1.00001 s gives 16001.
            float[] newSource = new float[arrCapacity];

            // Samples are read until the array is full or the provider runs out; any slots the
            // provider does not fill stay zero, so Data always has the length computed from TotalTime.
            int offset = 0;
            while (offset < arrCapacity)
            {
                int read = providerOfSameChannelCount.Read(newSource, offset, arrCapacity - offset);
                if (read <= 0)
                {
                    break;
                }
                offset += read;
            }

            return new Audio(newSource, language);
        }

        public virtual bool Equals(Audio? other)
        {
            if (other == null)
            {
                return false;
            }

            // Use the structural comparison to check data
            // and standard comparison for the string language
            var comparison = StructuralComparisons.StructuralEqualityComparer;
            // Samples are compared element by element rather than by array reference, so two
            // separate loads of the same input compare equal.
            return comparison.Equals(Data, other.Data)
                   && Language == other.Language;
        }

        /// <summary>
        /// The hash uses the same structural comparison as Equals, so equal recordings always hash
        /// alike.
        /// </summary>
        public override int GetHashCode() =>
            (StructuralComparisons.StructuralEqualityComparer.GetHashCode(Data), Language).GetHashCode();

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(nameof(Audio));
            builder.Append(" { ");
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        protected virtual bool PrintMembers(StringBuilder builder)
        {
            // Deep recursion throws here instead of overflowing the stack.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append($"{nameof(Data)} = ");
            // This appends the array's type name, not its samples.
            builder.Append(Data);
            builder.Append($", {nameof(Language)} = ");
            builder.Append(Language);
            return true;
        }

        /// <summary>
        /// A with-expression copies through this constructor, and the copy shares the same sample
        /// array.
        /// </summary>
        protected Audio(Audio original)
        {
            _data = original._data;
            _language = original._language;
        }

        private class TemporaryFile : IDisposable
        {
            public string FileName { get; private init; }

            private TemporaryFile(string fileName)
            {
                FileName = fileName;
            }

            public static TemporaryFile Create(byte[] data)
            {
                using FileStream tempFile = File.Create(Path.GetTempFileName());
                tempFile.Write(data, 0, data.Length);
                // The stream is closed when Create returns, so the reader can open the file
                // afterwards.
                return new TemporaryFile(tempFile.Name);
            }

            public void Dispose() => File.Delete(FileName);
        }
    }
}
