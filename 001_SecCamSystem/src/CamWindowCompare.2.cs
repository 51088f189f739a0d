/*
 * Sorts camera windows by screen position: windows in the same column go top to bottom, windows in
 * the same row go left to right, and all others sort by Y.
 */
using SecCamSystem.Controls;
using System.Collections.Generic;

namespace SecCamSystem
{
    public class CamWindowCompare : IComparer<CameraWindow>
    {
        public int Compare(CameraWindow cw1, CameraWindow cw2)
        {
            int result = 0;
            if (cw1.Location.X == cw2.Location.X)
                result = cw1.Location.Y - cw2.Location.Y;
            else if (cw1.Location.Y == cw2.Location.Y)
                result = cw1.Location.X - cw2.Location.X;
            else
                result = cw1.Location.Y - cw2.Location.Y;

            // Equal positions return 1 instead of 0, so no two windows ever compare as equal.
            if (result == 0)
                result = 1;
            return result;
        }
    }
}
