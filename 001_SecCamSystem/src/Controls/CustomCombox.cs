/*
 * Lets chosen item positions of a ComboBox be marked disabled. The owner-drawn DrawItem handler
 * paints them in gray without highlight, and the SelectedIndexChanged handler moves a selection
 * that lands on one to DefaultIndex. Both handlers read the same position list, which callers fill
 * through AddDisabledIndex and empty with ClearDisabledIndex.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace SecCamSystem.Controls
{
    public class CustomCombox : ComboBox
    {
        /// <summary>
        /// Holds item positions, not items, so inserting or removing items shifts which entries
        /// appear disabled; AddDisabledIndex skips duplicates.
        /// </summary>
        List<int> lstDisabledIndex = new List<int>();
        public int DefaultIndex { get; set; }

        public CustomCombox()
        {
            // DrawItem is raised only in an owner-draw mode, so this line is what makes the
            // handler below draw every item.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += (sender, e) =>
             {
                 ComboBox cbx = (ComboBox)sender;
                 // An index of -1 arrives when there is no item to draw, and Items[-1] would
                 // throw.
                 if (e.Index < 0)
                 {
                     return;
                 }
                 if (IsItemDisabled(e.Index))
                 {
                    //绘制背景色   
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                    //绘制文字   
                    e.Graphics.DrawString(cbx.Items[e.Index].ToString(), cbx.Font, SystemBrushes.GrayText, e.Bounds);
                     return;
                 }
                e.DrawBackground();
                //绘制文字   
                e.Graphics.DrawString(cbx.Items[e.Index].ToString(), cbx.Font, SystemBrushes.ControlText, e.Bounds);
                 //绘制每项被选之后的框线   
                e.DrawFocusRectangle();
             };

            this.SelectedIndexChanged += (sender, e) =>
             {
                 var index = this.SelectedIndex;
                 // A disabled pick is replaced by DefaultIndex. The reassignment raises this event
                 // once more for the new index; a disabled DefaultIndex is then left as it is.
                 if (IsItemDisabled(this.SelectedIndex) && this.SelectedIndex != DefaultIndex)
                 {
                     // DefaultIndex starts at 0; a value outside the item range makes this
                     // assignment throw.
                     this.SelectedIndex = DefaultIndex;
                }
             };
        }

        bool IsItemDisabled(int index)
        {
            return lstDisabledIndex.Contains(index);
        }

        public void ClearDisabledIndex()
        {
            lstDisabledIndex.Clear();
        }

        public void AddDisabledIndex(int index)
        {
            if (!lstDisabledIndex.Contains(index))
            {
                lstDisabledIndex.Add(index);
            }
        }
    }
}
