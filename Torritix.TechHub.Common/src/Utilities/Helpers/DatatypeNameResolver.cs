/*
 * Maps datatype ids to display names. The table is built once, on first use, by scanning the
 * public types of two datatype assemblies for metadata providers, creating each one through its
 * parameterless constructor and recording its id and name. Later lookups only read the cached
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common.Utilities.Helpers;

public static class DatatypeNameResolver
{
  #region Fields

  private const    string                                                _unresolvedName = "UNKNOWN";
  /// <summary>
  /// Dictionary.Add throws on a repeated DatatypeId; because this Lazy uses its default
  /// thread-safety mode, such a failure is cached and rethrown on every later lookup.
  /// </summary>
  private static readonly Lazy<Dictionary<DatatypeId, string>> _datatypeNames
    = new Lazy<Dictionary<DatatypeId, string>>(() =>
                                               {
                                                 var datatypeNames = new Dictionary<DatatypeId, string>();

                                                 var availableTypes = typeof(CpuStaticInfo).Assembly.ExportedTypes
                                                                              .Concat(typeof(CpuAnalysis).Assembly.ExportedTypes)
                                                                              .Where(t => t.IsAssignableTo(typeof(IMetadataProvider<IDatatypeMetadata>)));

                                                 foreach (var type in availableTypes)
                                                 {
                                                   var provider = (IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(type)!;
                                                   datatypeNames.Add(provider.Metadata.DatatypeId,
                                                                     provider.Metadata.Name);
                                                 }

                                                 return datatypeNames;
                                               });

  #endregion

  #region Methods

  /// <summary>
  /// Ids with no provider yield the fixed UNKNOWN name rather than throwing.
  /// </summary>
  public static string GetName(DatatypeId datatypeId)
  {
    return _datatypeNames.Value.TryGetValue(datatypeId,
                                            out var datatypeName) == false
             ? _unresolvedName
             : datatypeName;
  } // GetName

  /// <summary>
  /// Example: an id with no provider formats as UNKNOWN followed by the id's own string form in
  /// parentheses.
  /// </summary>
  public static string GetNameAndId(DatatypeId datatypeId)
  {
    return $"{GetName(datatypeId)} ({datatypeId})";
  }

  #endregion

} // DatatypeNameResolver
