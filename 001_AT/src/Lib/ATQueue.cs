/*
 * Wraps a Queue<T> so that each enqueue, dequeue, peek, clear and count takes a private lock.
 */
using System;
using System.Collections.Generic;

namespace AT.Lib
{
    public class ATQueue<T>
    {
        Queue<T> queue = new Queue<T>();
        private Object locker = new Object();

        public void Enqueue(T item)
        {
            lock (locker)
            {
                queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty queue; a Count check before it is a
        /// separate lock, so another thread may empty the queue in between.
        /// </summary>
        public T Dequeue()
        {
            lock (locker)
            {
                return queue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                queue.Clear();
            }
        }

        public T Peek()
        {
            lock (locker)
            {
                return queue.Peek();
            }
        }

        public int Count
        {
            get
            {
                lock (locker)
                {
                    return queue.Count;
                }
            }
        }

        /// <summary>
        /// Returns the inner queue unlocked, and the lock object is private, so direct use is not
        /// synchronized with these methods.
        /// </summary>
        public Queue<T> Queue
        {
            get
            {
                return queue;
            }
        }
    }
}
