using System.Collections.Generic;

namespace EvlaZo.Common
{
    /// <summary>
    /// Least-recently-used cache. LRUCacheCollections runs from the least recently used item to
    /// the most recently used one; Get moves its item to the end and Add puts the new item there.
    /// Over capacity the first (least recently used) item is dropped.
    /// </summary>
    public class LRUCache<K, V>
    {
        public class LRUCacheItem
        {
            public K LRUKey;
            public V LRUVal;

            public LRUCacheItem(K key, V val)
            {
                LRUKey = key;
                LRUVal = val;
            }
        }

        private readonly int capacity;
        private readonly Dictionary<K, LinkedListNode<LRUCacheItem>> cacheMap = new Dictionary<K, LinkedListNode<LRUCacheItem>>();
        private readonly LinkedList<LRUCacheItem> lruList = new LinkedList<LRUCacheItem>();
        private readonly object lockObj = new object();

        public LRUCache(int capacity)
        {
            this.capacity = capacity;
        }

        /// <summary>
        /// The value for key, moved to the end of the order; default(V) when absent.
        /// </summary>
        public V Get(K key)
        {
            lock (lockObj)
            {
                LinkedListNode<LRUCacheItem> node;
                if (!cacheMap.TryGetValue(key, out node))
                {
                    return default(V);
                }
                lruList.Remove(node);
                lruList.AddLast(node);
                return node.Value.LRUVal;
            }
        }

        /// <summary>
        /// Adds or replaces the value for key at the end of the order.
        /// </summary>
        public void Add(K key, V val)
        {
            lock (lockObj)
            {
                LinkedListNode<LRUCacheItem> node;
                if (cacheMap.TryGetValue(key, out node))
                {
                    lruList.Remove(node);
                    cacheMap.Remove(key);
                }
                else if (cacheMap.Count >= capacity && lruList.First != null)
                {
                    cacheMap.Remove(lruList.First.Value.LRUKey);
                    lruList.RemoveFirst();
                }
                cacheMap.Add(key, lruList.AddLast(new LRUCacheItem(key, val)));
            }
        }

        public void Clear()
        {
            lock (lockObj)
            {
                cacheMap.Clear();
                lruList.Clear();
            }
        }

        /// <summary>
        /// A copy of the items in order, so a caller may call Get (or Add) while enumerating it.
        /// </summary>
        public IEnumerable<LRUCacheItem> LRUCacheCollections
        {
            get
            {
                lock (lockObj)
                {
                    return new List<LRUCacheItem>(lruList);
                }
            }
        }
    }
}
