/*
 * Wraps a HashSet so that each Add, Contains, Remove and Count read runs under one private lock. A
 * Contains followed by an Add takes the lock twice, but Add's false return already reports a
 * duplicate.
 */
using System;
using System.Collections.Generic;

namespace AT.Lib
{
    /// <summary>
    /// A set whose single operations are serialized on one locker object, like ATList and ATQueue.
    /// </summary>
    public class ATHashSet<T>
    {
        HashSet<T> set = new HashSet<T>();
        /// <summary>
        /// Every member locks this object, and the set is never handed out, so no access skips the
        /// lock.
        /// </summary>
        private Object locker = new Object();

        public bool Add(T item)
        {
            lock (locker)
            {
                return set.Add(item);
            }
        }

        public bool Contains(T item)
        {
            lock (locker)
            {
                return set.Contains(item);
            }
        }

        public bool Remove(T item)
        {
            lock (locker)
            {
                return set.Remove(item);
            }
        }

        public int Count
        {
            get
            {
                lock (locker)
                {
                    return set.Count;
                }
            }
        }
    }
}
