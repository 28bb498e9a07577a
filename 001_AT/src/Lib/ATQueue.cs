using System;
using System.Collections.Generic;

namespace AT.Lib
{
    public class ATQueue<T>
    {
        Queue<T> list = new Queue<T>();
        private Object locker = new Object();

        public void Enqueue(T item)
        {
            lock (locker)
            {
                list.Enqueue(item);
            }
        }

        /// <summary>
        /// This throws InvalidOperationException when the queue is empty, and checking Count first
        /// is not atomic with this call.
        /// </summary>
        public T Dequeue()
        {
            lock (locker)
            {
                return list.Dequeue();
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                list.Clear();
            }
        }

        public T Peak()
        {
            lock (locker)
            {
                // This returns the head without removing it, and it throws on an empty queue like
                // Dequeue does.
                return list.Peek();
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
        /// This exposes the inner queue without the lock, so outside use bypasses the
        /// synchronization of the other members.
        /// </summary>
        public Queue<T> Queue
        {
            get
            {
                return list;
            }
        }
    }
}
