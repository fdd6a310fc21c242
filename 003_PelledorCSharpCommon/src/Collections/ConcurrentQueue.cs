/*
 * Bounded blocking FIFO: the producer semaphore counts free slots, starting at maxCapacity, and
 * the consumer semaphore counts queued items, starting at 0, while queueMutex guards the inner
 * Queue. Enqueue waits without limit for a free slot, while Dequeue waits at most
 * millisecondIntervals for an item and then returns default(T).
 */
using System.Collections.Generic;
using System.Threading;

namespace Pelledor.CSharpCommon.Collections
{
    public class ConcurrentQueue<T>
    {
        private Semaphore producer;
        private Semaphore consumer;
        private Queue<T> queue = new Queue<T>();
        private Mutex queueMutex = new Mutex();
        private int millisecondIntervals;

        public ConcurrentQueue(int maxCapacity, int millisecondIntervals)
        {
            producer = new Semaphore(maxCapacity, maxCapacity);
            consumer = new Semaphore(0, maxCapacity);
            this.millisecondIntervals = millisecondIntervals;
            
        }

        public int Count { get { return queue.Count; } }

        public T Dequeue()
        {
            T item = default(T);
            if (!consumer.WaitOne(millisecondIntervals))
                return item;

            queueMutex.WaitOne();
            try
            {
                item = queue.Dequeue();
            }
            finally { queueMutex.ReleaseMutex(); }
            // Each successful Dequeue frees one slot, so an Enqueue blocked at capacity can
            // resume.
            producer.Release();

            return item;
        }

        public void Enqueue(T element)
        {
            producer.WaitOne();
            queueMutex.WaitOne();
            try
            {
                queue.Enqueue(element);
            }
            finally { queueMutex.ReleaseMutex(); }
            consumer.Release();
        }
    }
}
