/*
 * Nested dictionary keyed by two keys; the indexer creates and stores an empty inner dictionary on
 * first use, so it never misses, and ContainsKey checks both levels.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>> {

    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
            {
                this.Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> r;
            this.TryGetValue(key, out r);
            return r;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> t;
        this.TryGetValue(key1, out t);
        return t != null && t.ContainsKey(key2);
    }
}
