using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

/// <summary>
/// Helper class for working with Bitmask data.
/// </summary>
public class BitMaskHelper
{
    /// <summary>
    /// Accepts a bitmask and returns the list of string values enabled.
    /// NOTE: Assumes the bitmask maps 1:1 to the bits in the DACI raw data so
    /// it can just use a BitVector32.
    /// </summary>
    /// <typeparam name="T">
    /// The concrete type of values to retrieve.
    /// </typeparam>
    /// <param name="maskDictionary">
    /// The dictionary that stores the computed values to the index (as defined
    /// by the provisioning documentation).
    /// </param>
    /// <param name="data">
    /// An integer that represent a bit pattern to be applied to the base
    /// dictionary.
    /// </param>
    public static List<T> GetValuesFromBitMaskData<T>(IReadOnlyDictionary<int, T> maskDictionary, int data)
    {
        // The BitVector32 indexer treats each key as a mask, not a bit position: it is true when
        // (data & key) == key. With data 5 (0b101), key 4 matches, key 2 does not, and key 5
        // matches. A key of 0 always matches.
        BitVector32 dataBitVector = new(data);
        // One value is added for each matching key, in the dictionary's key order.
        return new(maskDictionary.Keys.Where(mask => dataBitVector[mask])
                                      .Select(mask => maskDictionary[mask]));
    }

    /// <summary>
    /// Accepts a value that exists in a dictionary and returns the bit mask that can be applied to
    /// create a Daci value.
    /// </summary>
    /// <typeparam name="T">
    /// The concrete type of values to retrieve.
    /// </typeparam>
    /// <param name="maskDictionary">
    /// The dictionary that stores the computed values to the index (as defined
    /// by the provisioning documentation).
    /// </param>
    /// <param name="data">
    /// The value within the mask dictionary whose corresponding bitmask is to be returned
    /// </param>
    public static int? GetBitMaskValueFromData<T>(IReadOnlyDictionary<int, T> maskDictionary, T data)
    {
        var matchingMaskValuePairs =
            maskDictionary.Where(maskValuePair => maskValuePair.Value!.Equals(data));

        // Returns a mask only when exactly one key maps to the value. If no key has the value, or
        // several keys share it, the result is null.
        return matchingMaskValuePairs.Count() == 1
            ? matchingMaskValuePairs.First().Key
            : null;
    }
}
