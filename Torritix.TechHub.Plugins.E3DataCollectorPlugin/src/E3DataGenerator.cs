/*
 * Produces a filtered E3 CSV file in three steps. It runs powercfg.exe /SRUMUTIL into a GUID-named
 * raw CSV in the working directory, then reads that CSV with CsvHelper. Only rows whose UTC
 * timestamp falls after the start and at or before the end time are kept; each kept row is stamped
 * with the service tag and has its UserId replaced by a SHA-256 hex digest. The raw file is always
 * deleted. Process returns the filtered file's path, size and row count, or null when the process
 * could not start, reading failed or no row matched.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;

namespace Torritix.TechHub.Plugins
{
    internal class E3DataGenerator
    {
        internal record ProcessResult
        {
            public ProcessResult(string filepath, long filesize, int lineCount)
            {
                FilePath = filepath;
                // Size is supplied already divided to kilobytes by DataProcessor; 1500 bytes
                // becomes 1.
                FileSizeInKB = filesize;
                DataLineCount = lineCount;
            }

            internal string FilePath;
            internal long FileSizeInKB;
            internal int DataLineCount;
        }

        internal record ProcessorConfig
        {
            public ProcessorConfig(string tag, string workingDir, DateTime startTime, DateTime EndTime)
            {
                ServiceTag = tag;
                WorkingDir = workingDir;
                CollectionStartTime = startTime;
                CollectionEndTime = EndTime;
            }

            internal string ServiceTag { get; }
            internal string WorkingDir { get; }
            internal DateTime CollectionStartTime { get; }
            internal DateTime CollectionEndTime { get; }
        }
        private readonly ProcessorConfig _config;
        private readonly IDtpLog _log;
        private readonly CancellationToken _token;

        /// <summary>
        /// A null config is rejected with a DtpException. A null log or token is stored as given.
        /// </summary>
        internal E3DataGenerator(ProcessorConfig config, IDtpLog log, CancellationToken token)
        {
            if (config == null)
            {
                throw new DtpException("E3DataGenerator - ProcessorConfig isn't valid");
            }
            _config = config;
            _log = log;
            _token = token;
            // WorkingDir is passed to FileInfo, so the existence check and the creation below
            // apply to the directory that contains the WorkingDir path.
            FileInfo fileInfo = new FileInfo(_config.WorkingDir);
            if (!fileInfo.Directory.Exists)
            {
                _log.Trace("Create working folder for E3 data: " + _config.WorkingDir);
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }
        }
        public ProcessResult Process()
        {
            // Blocks the calling thread until powercfg.exe has exited and its output file is
            // known.
            string e3CsvFilePath = RunProcessGenerateE3FileAsync().GetAwaiter().GetResult();
            if (!string.IsNullOrWhiteSpace(e3CsvFilePath))
            {
                return DataProcessor(e3CsvFilePath);
            }
            return null;
        }

        private IProcessRunner _processRunner;
        private async Task<string> RunProcessGenerateE3FileAsync()
        {
            // powercfg.exe /SRUMUTIL /OUTPUT $tmpFile /CSV    outputs E3 information to csv. Aync method
            // The tmp file is to be deleted since the processing doesn't need it anymore.
            string fileName = $"E3-{Guid.NewGuid()}.csv";
            // A fresh GUID per run keeps concurrent or leftover raw files from colliding.
            string csvFile = Path.Combine(_config.WorkingDir, fileName);
            _processRunner = new ProcessRunner(Environment.SystemDirectory);
            string output = string.Empty;

            void SaveOutput (object sendingProcess, DataReceivedEventArgs outLine) => output += outLine.Data;
            // The output path is wrapped in quotes so a working directory containing spaces stays
            // one argument.
            var process = await _processRunner.RunProcess("powercfg.exe", "/SRUMUTIL  /OUTPUT \"" + csvFile + "\" /CSV", SaveOutput, null, _token);
            if (process == null)
            {
                _log.Error($"{nameof(RunProcessGenerateE3FileAsync)} : The _processRunner failed to start.");
                return null;
            }
            void Abort() 
            {
                _log.Debug("Stopping powercfg.exe");
                process.Kill().GetAwaiter().GetResult();
            }

            // While waiting, cancelling the token kills powercfg.exe. WaitForExitAsync also throws
            // on cancellation, so the path is only returned after a normal exit. The exit code is
            // not checked; a missing file surfaces later when DataProcessor opens it.
            using (_token.Register(Abort))
            {
                await process.WaitForExitAsync(_token);
                _log.Debug($"{nameof(RunProcessGenerateE3FileAsync)} : E3 CSV file generated, path: {csvFile}");
                return csvFile;
            }
        }

        /// <summary>
        /// Failures are logged and swallowed, so cleanup never stops result handling.
        /// </summary>
        private void DeleteFile(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                _log.Error("DeleteFile file deletion failed with an exception");
                _log.Debug(ex);
            }
        }

        private ProcessResult DataProcessor (string e3CsvFile)
        {
            // The filter file name ends with the end time, with hours, minutes and seconds written
            // without separators.
            int totalLines = 0;
            int parsingFailedLineCount = 0;
            // Preparing the new filter CSV file to be returned.
            string filterCsvFile = Path.Combine(_config.WorkingDir, $"E3-{_config.CollectionEndTime:yyyy'-'MM'-'dd'T'HH''mm''ss}.csv");

            // Declared outside the try so the finally block can dispose it even when opening the
            // writer or parsing throws.
            TextReader reader = null;
            try
            {
                using (StreamWriter writer = new StreamWriter(filterCsvFile))
                {
                    using (CsvWriter csv = new CsvWriter(writer, CultureInfo.InvariantCulture, false))
                    {
                        reader = new StreamReader(e3CsvFile, Encoding.UTF8);

                        (totalLines, parsingFailedLineCount) = CSVParsing(ref reader, csv);
                        // The counts are only assigned when CSVParsing returns. An exception part
                        // way through, including cancellation, leaves totalLines at 0, so any
                        // partially written filter file is deleted below.
                        _log.Debug($"{nameof(DataProcessor)} - number of lines to be parsed successfully: {totalLines}, filed parsing lines: {parsingFailedLineCount}");
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error($"DataProcessor - file reading failed with an exception ");
                _log.Debug(ex);
            }
            finally
            {
                if (parsingFailedLineCount > 0)
                {
                    _log.Error($"{nameof(DataProcessor)} - number of records skipped due to parsing error: {parsingFailedLineCount}");
                }
                reader?.Dispose();
                // Runs after the writer's using has closed the filter file and after the reader is
                // disposed, so neither file is still open when deleted or measured.
                DeleteFile(e3CsvFile);

                if (totalLines <= 0)
                {
                    _log.Debug("DataProcessor - since totalline is 0, going to remove filter file");
                    DeleteFile(filterCsvFile);
                }
            }
            // No matching rows, or any failure, yields null rather than an empty file.
            if (totalLines <= 0)
            {
                return null;
            }
            return new ProcessResult(filterCsvFile, new FileInfo(filterCsvFile).Length / 1024, totalLines);
        }

        /// <summary>
        /// Returns the count of written rows and the count of rows that failed to parse. The reader
        /// is passed by ref so the caller's variable stays the one it disposes.
        /// </summary>
        private (int, int) CSVParsing(ref TextReader reader, CsvWriter writer) 
        {
            int totalLines = 0;
            int parsingFailedLineCount = 0;
            using (new Disposable(writer.Flush))
            {
                CsvConfiguration configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
                {
                    PrepareHeaderForMatch = args => args.Header.Trim(),     // Resolve to the CSV header have the whitespace after it.
                    TrimOptions = TrimOptions.Trim,
                    ReadingExceptionOccurred = exception =>
                    {
                        // Returning false tells CsvHelper not to throw, so a bad row is counted
                        // and skipped.
                        parsingFailedLineCount++;
                        return false;       // false means don't stop  
                    },
                };

                using (var csv = new CsvReader(reader, configuration, false))
                {
                    // CsvHelper reuses this single instance for every row, so each row is modified
                    // and written before the next one is read.
                    foreach (var line in csv.EnumerateRecords(new E3EnergyData()))
                    {
                        _token.ThrowIfCancellationRequested();
                        if (line == null)
                        {
                            parsingFailedLineCount++;
                            continue;
                        }
                        // The parsed time is treated as local and converted to UTC before it is
                        // compared with the window bounds.
                        line.TimeStamp = line.TimeStamp.ToUniversalTime();
                        // The lower bound is exclusive and the upper bound inclusive. A row
                        // stamped exactly at the previous run's end time, which the plugin stores
                        // as the next start, is therefore written only once.
                        if (line.TimeStamp.CompareTo(_config.CollectionStartTime) > 0 && line.TimeStamp.CompareTo(_config.CollectionEndTime) <= 0)      // only filter within range
                        {
                            totalLines++;
                            line.ServiceTag = _config.ServiceTag;
                            line.UserId = ToSHA256(line.UserId);
                            writer.WriteRecord(line);
                            writer.NextRecord();
                        }
                    }
                    return (totalLines, parsingFailedLineCount);
                }
            }

            // Yields 64 lowercase hex characters, two per byte of the digest.
            string ToSHA256(string value)
            {
                using SHA256 crypto = SHA256.Create();
                return string.Concat(crypto.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(item => item.ToString("x2")));
            }
        }
    }
}
