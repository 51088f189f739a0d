/*
 * Tracks how regularly Diagnosis is called: Steps_Error rises on each gap of two seconds or more
 * between calls and falls back toward zero on each shorter gap.
 */
using System;

namespace SecCamSystem.AppCode
{
    public class Pacemaker
    {
        private int Steps;
        public int Steps_Error;
        public DateTime LastCheckTime;

        public void Diagnosis()
        {
            // The first call, with LastCheckTime still at MinValue, only records the time.
            if (LastCheckTime != DateTime.MinValue)
            {
                if (DateTime.Now.Subtract(LastCheckTime).TotalSeconds >= 2)
                {
                    Steps_Error++;
                }
                else
                {
                    if (Steps_Error > 0)
                    {
                        Steps_Error--;
                    }
                }
            }

            this.LastCheckTime = DateTime.Now;
        }

        public void Reset()
        {
            this.Steps = 0;
            this.Steps_Error = 0;
        }
    }
}
