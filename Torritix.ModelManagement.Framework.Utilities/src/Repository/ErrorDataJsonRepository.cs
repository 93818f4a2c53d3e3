/*
 * Keeps telemetry error records per plugin key in one JSON file under the user's application data
 * folder. Every operation reads the whole dictionary, changes it and rewrites the file. The
 * constructor makes sure the folder and a readable file exist. PushErrorData merges a record into
 * its key's list. GetErrorDataAndFlushAll reads records newest first and then deletes them, and
 * both public methods run under one static lock. The private read and write helpers log and
 * rethrow, so the callers catch and log those failures instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.ModelManagement.Framework.Utilities.Interface;
using Newtonsoft.Json;
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Utilities.Telemetry;
using System.IO;

namespace Torritix.ModelManagement.Framework.Utilities.Repository
{
    public class ErrorDataJsonRepository : IErrorDataRepository
    {
        /// <summary>
        /// Static, so every instance in the process shares one lock; since all instances use the
        /// same file path, their locked read-modify-write sequences do not interleave.
        /// </summary>
        private static readonly object _Lock = new object();
        private static string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private static string appFolder = Path.Combine(appDataFolder, "DPAIS");
        private readonly ILog logger;

        private string errorDataJsonFilePath = Path.Combine(ErrorDataJsonRepository.appFolder, "TelemetryErrorData.json");

        public ErrorDataJsonRepository(ILog log)
        {
            logger = log;
            // Runs outside the lock; any failure in this block is only logged, so file problems do
            // not make construction throw.
            try
            {
                var directory = Path.GetDirectoryName(errorDataJsonFilePath);

                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                if (!File.Exists(errorDataJsonFilePath))
                {
                    WriteErrorDictionaryToFile(new Dictionary<string, List<ErrorData>>());
                }
                else
                {
                    Dictionary<string, List<ErrorData>> checkTelemetryErrorData = null;

                    try
                    {
                        checkTelemetryErrorData = GetErrorDictionaryFromFile();
                    }
                    catch (Exception ex)
                    {
                        logger.Info("ErrorDataJsonRepository failed.", ex);
                    }

                    // GetErrorDictionaryFromFile turns a null deserialization into an empty
                    // dictionary, so null here means the read or parse threw; the unreadable file
                    // is then replaced by an empty JSON object.
                    if (checkTelemetryErrorData == null)
                    {
                        logger.Info("ErrorDataJsonRepository file is corrupted. Generate a new one.");
                        WriteErrorDictionaryToFile(new Dictionary<string, List<ErrorData>>());
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("ErrorDataJsonRepository exception: " + ex.Message + ".");
            }
        }

        public IEnumerable<ErrorData> GetErrorDataAndFlushAll(string pluginKey, int mostRecent = 0)
        {
            var retList = Array.Empty<ErrorData>().AsEnumerable<ErrorData>();
            // Reading and removal share one lock hold, so a push cannot land between them and be
            // deleted unread. The returned sequence is built over the dictionary read before
            // removal, so clearing the file does not change it.
            lock (_Lock)
            {
                retList = GetErrorDataInternal(pluginKey, mostRecent);
                RemoveErrorDataInternal(pluginKey);
            }
            return retList;
        }

        public bool PushErrorData(string pluginKey, ErrorData errorData)
        {
            var succeeded = true;
            lock (_Lock)
            {
                try
                {
                    var errorDataDictionary = GetErrorDictionaryFromFile();
                    // A stored record that matches by ErrorDataEquals is merged. With stored Count
                    // 3 and pushed Count 2, the stored record ends with Count 5 and takes the
                    // pushed LastTime. Non-matching records are appended, and a new key gets a
                    // one-item list.
                    if (errorDataDictionary.TryGetValue(pluginKey, out var errorDataList))
                    {
                        var theSameErrorData = errorDataList.FirstOrDefault(x => ErrorDataEquals(x, errorData));
                        if (theSameErrorData != null)
                        {
                            theSameErrorData.Count += errorData.Count;
                            theSameErrorData.LastTime = errorData.LastTime;
                        }
                        else
                        {
                            errorDataList.Add(errorData);
                        }
                    }
                    else
                    {
                        errorDataDictionary.Add(pluginKey, new List<ErrorData> { errorData });
                    }

                    // The whole dictionary is rewritten on every push; a throw from reading or
                    // writing becomes a false return.
                    WriteErrorDictionaryToFile(errorDataDictionary);
                }
                catch (Exception ex)
                {
                    logger.Error("PushErrorData failed", ex);
                    succeeded = false;
                }
            }
            return succeeded;
        }

        private bool RemoveErrorDataInternal(string pluginKey = null)
        {
            var succeeded = true;
            try
            {
                // A null or empty key empties the whole file; the next read deserializes that to
                // null, which GetErrorDictionaryFromFile replaces with an empty dictionary.
                if (string.IsNullOrEmpty(pluginKey))
                {
                    File.WriteAllText(errorDataJsonFilePath, string.Empty);
                }
                else
                {
                    var errorDataDictionary = GetErrorDictionaryFromFile();
                    errorDataDictionary.Remove(pluginKey);
                    WriteErrorDictionaryToFile(errorDataDictionary);
                }
            }
            catch (Exception ex)
            {
                logger.Error("RemoveErrorData_Internal failed", ex);
                succeeded = false;
            }
            return succeeded;
        }

        private IEnumerable<ErrorData> GetErrorDataInternal(string pluginKey, int mostRecent = 0)
        {
            IEnumerable<ErrorData> retList = new List<ErrorData>();
            try
            {
                var errorDataDictionary = GetErrorDictionaryFromFile();
                // A null or empty key merges every plugin's list into one sequence ordered by
                // LastTime, newest first; an unknown key leaves the empty list.
                if (string.IsNullOrEmpty(pluginKey))
                {
                    retList = errorDataDictionary.Values.SelectMany(x => x).OrderByDescending(x => x.LastTime);
                }
                else
                {
                    if (errorDataDictionary.TryGetValue(pluginKey, out var errorDataList))
                    {
                        // For a single key, entries are also ordered newest first, so Take returns
                        // the most recent entries.
                        retList = errorDataList.OrderByDescending(x => x.LastTime);
                    }
                }
                // Zero or a negative count keeps all entries; with 8 entries and mostRecent 5, the
                // 5 newest are returned.
                if (mostRecent > 0)
                {
                    retList = retList.Take(mostRecent);
                }
            }
            catch (Exception ex)
            {
                // The only call that can throw is the file read, which runs before any assignment,
                // so a failure returns the empty list.
                logger.Error("GetErrorData_Internal failed", ex);
            }

            return retList;
        }

        /// <summary>
        /// Type, Source, Code and Version must match exactly, while Description ignores case, so
        /// "Timeout" and "TIMEOUT" count as the same error.
        /// </summary>
        private bool ErrorDataEquals(ErrorData x, ErrorData y)
        {
            return x.Type == y.Type &&
                   string.CompareOrdinal(x.Source, y.Source) == 0 &&
                   string.CompareOrdinal(x.Code, y.Code) == 0 &&
                   string.Equals(x.Description, y.Description, StringComparison.OrdinalIgnoreCase)
                   && string.CompareOrdinal(x.Version, y.Version) == 0;
        }

        private Dictionary<string, List<ErrorData>> GetErrorDictionaryFromFile()
        {
            try
            {
                var checkTelemetryErrorData = JsonConvert.DeserializeObject<Dictionary<string, List<ErrorData>>>(File.ReadAllText(errorDataJsonFilePath));

                // A file that deserializes to null is treated as empty rather than corrupt; IO and
                // parse errors are logged and rethrown for the caller to handle.
                if (checkTelemetryErrorData == null)
                {
                    checkTelemetryErrorData = new Dictionary<string, List<ErrorData>>();
                    logger.Info("GetErrorDictionaryFromFile Deserialize failed");
                }

                return checkTelemetryErrorData;
            }
            catch (Exception ex)
            {
                logger.Error("GetErrorDictionaryFromFile failed", ex);
                throw;
            }
        }

        private void WriteErrorDictionaryToFile(Dictionary<string, List<ErrorData>> errorDataDictionary)
        {
            try
            {
                // CreateText creates or truncates the file, so each write replaces its full
                // contents; errors are logged and rethrown.
                using (var sw = File.CreateText(errorDataJsonFilePath))
                {
                    new JsonSerializer().Serialize(sw, errorDataDictionary);
                }
            }
            catch (Exception ex)
            {
                logger.Error("WriteErrorDictionaryToFile failed", ex);
                throw;
            }
        }
    }
}
