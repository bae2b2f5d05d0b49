using System.Collections.Generic;

namespace EvlaZo.Common
{
    /// <summary>
    /// A map that keeps insertion order; serialised by Json.NET as one JSON object with its keys
    /// in that order. Dictionary enumerates in insertion order as long as nothing is removed, and
    /// the callers only add.
    /// </summary>
    public class LinkedHashMap<K, V> : Dictionary<K, V>
    {
    }
}
