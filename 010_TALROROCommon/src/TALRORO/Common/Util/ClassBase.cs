using System;

namespace TALRORO.Common.Util
{
    /// <summary>Base of disposable classes: a subclass frees its resources in an override of
    /// Dispose(bool) and calls the base, which marks the object disposed.</summary>
    public abstract class ClassBase : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }
    }
}
