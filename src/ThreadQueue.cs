/*
 * A blocking FIFO of objects shared between threads. Add enqueues under a lock and releases a
 * counting semaphore; Get waits on that semaphore with a timeout, then dequeues. Clear empties the
 * queue and drains the semaphore so signals and items stay in step.
 */
using System;
using System.Collections;
using System.Threading;

namespace ShogiGUI
{
    public class ThreadQueue : IDisposable
    {
        private Queue queue;
        private SemaphoreSlim sem;

        public ThreadQueue()
        {
            queue = new Queue();
            sem = new SemaphoreSlim(0);
        }

        public void Add(object obj)
        {
            lock (queue.SyncRoot)
            {
                queue.Enqueue(obj);
            }
            sem.Release();
        }

        public object Get(int timeout)
        {
            object obj = null;
            if (sem.Wait(timeout))
            {
                lock (queue.SyncRoot)
                {
                    if (queue.Count > 0)
                    {
                        obj = queue.Dequeue();
                    }
                }
            }

            // Null means a timeout, or a signal whose item Clear already removed.
            return obj;
        }

        public void Clear()
        {
            lock (queue.SyncRoot)
            {
                queue.Clear();

                while (sem.CurrentCount != 0)
                {
                    // Wait(0) takes one count without blocking; looping until CurrentCount reaches
                    // zero discards the leftover signals.
                    sem.Wait(0);
                }
            }
        }

        public void Dispose()
        {
            sem?.Dispose();
        }
    }
}
