/*
 * Provides a bounded blocking queue and an abstract consumer built on it. Callers Enqueue items,
 * and the thread started by Run dequeues them in order and passes each one to DeliverSample.
 * Producers block while the queue is full and the consumer blocks while it is empty, all
 * coordinated through Monitor on the queue object.
 */
using System.Collections.Generic;
using System.Threading;

namespace Obratia.Soa.Facility.Transcoder
{
    public class ThreadSafeQueue<T>
    {
        private Queue<T> queue;
        private int maxSize;

        public ThreadSafeQueue(int maxSize)
        {
            queue = new Queue<T>();
            this.maxSize = maxSize;
        }

        public void Enqueue(T obj)
        {
            Monitor.Enter(this);
            // PulseAll in both methods wakes producers and consumers alike, so each waiter
            // rechecks its own condition in these loops.
            while (queue.Count == maxSize)
            {
                Monitor.Wait(this);
            }
            queue.Enqueue(obj);
            Monitor.PulseAll(this);
            Monitor.Exit(this);
        }

        public T Dequeue()
        {
            Monitor.Enter(this);
            while (queue.Count == 0)
            {
                Monitor.Wait(this);
            }
           

            T result = queue.Dequeue();
            Monitor.PulseAll(this);

            Monitor.Exit(this);
            return result;
        }

        public void Clear()
        {
            Monitor.Enter(this);
            queue.Clear();
            Monitor.PulseAll(this);
            Monitor.Exit(this);
        }
    }
    public abstract class CActiveQueue<KeyType, DataType>
        where KeyType : class
        where DataType : class
    {
        protected ThreadSafeQueue<DataType> queue;
        protected KeyType key;
        protected string name = "";
        public CActiveQueue(int maxSize, KeyType key)
        {
            this.key = key;
            this.queue = new ThreadSafeQueue<DataType>(maxSize);
        }

        public void SetName(string inName)
        {
            this.name = inName;
        }

        /// <summary>
        /// Stops after delivering a null item, and DeliverSample receives that null too, so
        /// enqueueing null is how this thread is ended.
        /// </summary>
        private void DeliveryThread()
        {
            DataType obj = null;
            do
            {
                obj = this.queue.Dequeue();
                this.DeliverSample(obj);
            }
            while (obj != null);
        }

        public void Run()
        {
            Thread thread = new Thread(new ThreadStart(DeliveryThread));
            // Uses name as it is at this moment, so SetName must be called before Run to affect
            // the thread name.
            thread.Name = "CActiveQueue " + name;
            thread.Start();
        }

        public void Enqueue(DataType obj)
        {
            this.queue.Enqueue(obj);
        }

        protected abstract void DeliverSample(DataType data);
    }
}
