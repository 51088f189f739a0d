using System;
using System.Drawing;

namespace TALRORO.Common.Util
{
    /// <summary>
    /// A Bitmap shared between threads: work on it goes through LockandExecute, which holds this
    /// object's lock. Dispose (safe to call more than once) disposes the bitmap.
    /// </summary>
    public class SafeBitmap : IDisposable
    {
        private readonly object sync = new object();
        private Bitmap bitmap;

        public SafeBitmap(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>The bitmap; use it inside LockandExecute. Null once disposed.</summary>
        public Bitmap Bitmap
        {
            get { return bitmap; }
        }

        /// <summary>The same bitmap, for a caller that takes care of locking itself.</summary>
        public Bitmap UnSafeBitmap
        {
            get { return bitmap; }
        }

        /// <summary>Runs the action while holding the lock; does nothing once disposed.</summary>
        public void LockandExecute(Action action)
        {
            lock (sync)
            {
                if (bitmap != null)
                    action();
            }
        }

        /// <summary>A deep copy (own pixels) taken under the lock; an empty SafeBitmap once disposed.</summary>
        public SafeBitmap Clone()
        {
            lock (sync)
            {
                if (bitmap == null)
                    return new SafeBitmap(null);
                return new SafeBitmap(bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), bitmap.PixelFormat));
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
        }
    }
}
