using System.Collections;
using System.Collections.Generic;
using Serilog;

namespace JalneTec.RalriTia.Extensions
{
    public class CircularBuffer<T>
    {
        private readonly int capacity;

        readonly Queue<T> queue = new Queue<T>(); 
        public CircularBuffer(int capacity)
        {
            this.capacity = capacity;
        }

        public void Add(T item)
        {
            // Holds at most capacity items by dropping the oldest before adding.
            if (queue.Count == capacity)
            {
                queue.Dequeue();
            }
            queue.Enqueue(item);
        }


        public IEnumerable<T> Items => queue; 

        public int Count => queue.Count;

        /// <summary>
        /// Checks if the queues content matches with <paramref name="value"/>. If so, this content is dequeued.
        /// </summary>
        /// <returns>The amount of items dequeued. If no items are dequeued, zero is returned.</returns>
        public int DequeueIfMatch(T[] value)
        {
            // Compares from the oldest item against value in order, and stops at the first
            // mismatch.
            int i = 0;
            foreach (var item in queue)
            {
                // An empty value array throws here once the queue has any item.
                if (item.Equals(value[i]) == false)
                    return i;

                i++;

                if (i == value.Length)
                {
                    // Match. Dequeue them all
                    for (int j = 0; j < value.Length; j++ )
                    {
                        queue.Dequeue();
                    }

                    return i;
                }
            }

            // The queue ran out before all of value matched. Nothing is dequeued, and the count of
            // items that did match is returned.
            return i;
        }

        public T Dequeue()
        {
            return queue.Dequeue();
        }

        public void Clear()
        {
            queue.Clear();
        }
    }
}
