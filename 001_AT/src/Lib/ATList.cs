/*
 * Wraps a List<T> so that each add, remove, insert, clear and count runs under a lock on locker.
 */
using System;
using System.Collections.Generic;

namespace AT.Lib
{
    public class ATList<T>
    {
        public List<T> list = new List<T>();
        public Object locker = new Object();

        public void Add(T item)
        {
            lock (locker)
            {
                list.Add(item);
            }
        }
        public bool Remove(T item)
        {
            lock (locker)
            {
                return list.Remove(item);
            }
        }
        public void RemoveAt(int index)
        {
            lock (locker)
            {
                // RemoveAt, like Insert, throws ArgumentOutOfRangeException for an index outside
                // the list, and the lock is released as the exception leaves.
                list.RemoveAt(index);
            }
        }
        public void Insert(int index, T item)
        {
            lock (locker)
            {
                list.Insert(index, item);
            }
        }
        public void Clear()
        {
            lock (locker)
            {
                list.Clear();
            }
        }

        public int Count
        {
            get
            {
                lock (locker)
                {
                    return list.Count;
                }
            }
        }

        /// <summary>
        /// Hands out the inner list without locking; code that enumerates or indexes it while other
        /// threads write must hold lock(locker) itself.
        /// </summary>
        public List<T> List
        {
            get
            {
                return list;
            }
        }
    }
}
