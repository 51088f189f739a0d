using System;

namespace TALRORO.Common.Util
{
    public static class OutOfMemoryManager
    {
        /// <summary>Reports the outcome of a large allocation: running out of memory is logged and
        /// the garbage collector is run to free what it can.</summary>
        public static void SetLastStatus(bool outOfMemory)
        {
            if (!outOfMemory)
                return;
            LogUtil.LogError("Out of memory; working set " + Environment.WorkingSet / (1024 * 1024) + " MB.");
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
