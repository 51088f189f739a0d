/*
 * Orders camera windows by position. Windows in the same column sort by Y, windows in the same row
 * sort by X, and any other pair sorts by Y.
 */
using SecCamSystem.Controls;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SecCamSystem
{
    public class CamWindowCompare : IComparer<CameraWindow>
    {
        public int Compare(CameraWindow cw1, CameraWindow cw2)
        {
            int result = 0;
            if (cw1.Location.X == cw2.Location.X) result = cw1.Location.Y - cw2.Location.Y;
            else if (cw1.Location.Y == cw2.Location.Y) result = cw1.Location.X - cw2.Location.X;
            else result = cw1.Location.Y - cw2.Location.Y;
            // Equal positions give 1, never 0, so two windows at the same spot (for example both
            // at (10,5)) still count as distinct.
            if (result == 0) result = 1;
            return result;
        }
    }
}
