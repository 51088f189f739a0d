using System;
using System.Collections.Concurrent;

namespace TALRORO.Common.Util
{
    public static class ConcurrentQueueUtil
    {
        /// <summary>Empties the queue, disposing each item that is disposable (frames, bitmaps, audio).</summary>
        public static void ClearQueue<T>(this ConcurrentQueue<T> queue)
        {
            if (queue == null)
                return;
            T item;
            while (queue.TryDequeue(out item))
            {
                IDisposable d = item as IDisposable;
                if (d != null)
                    d.Dispose();
            }
        }
    }
}
