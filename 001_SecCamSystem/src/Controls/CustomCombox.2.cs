/*
 * A ComboBox that draws its own items and can mark some indices as disabled. Disabled items are
 * painted in gray text on the plain window background, with no selection highlight or focus
 * rectangle. Choosing a disabled item moves the selection back to DefaultIndex. The disabled set
 * is a plain list of integers kept in step with the items by the caller through AddDisabledIndex
 * and ClearDisabledIndex, so inserting or removing items does not shift it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace SecCamSystem.Controls
{
  public   class CustomCombox : ComboBox
    {
        public CustomCombox()
        {
            //设置为自绘
            this.DrawMode = DrawMode.OwnerDrawFixed;
            //设置绘制用的delegate
            this.DrawItem += new DrawItemEventHandler(delegate(object sender, DrawItemEventArgs e)
            {
                ComboBox cbo = (ComboBox)sender;
                //判断索引是否无效
                if (e.Index < 0) return;
                if (IsItemDisabled(e.Index))
                {
                    // DrawBackground is not called for disabled items, so they never show the
                    // selection color even while under the mouse.
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                    e.Graphics.DrawString(cbo.Items[ e.Index].ToString(), cbo.Font, SystemBrushes.GrayText, e.Bounds);
                }
                else
                {
                    e.DrawBackground();
                    e.Graphics.DrawString(cbo.Items[e.Index].ToString(), cbo.Font, SystemBrushes.ControlText, e.Bounds);
                    e.DrawFocusRectangle();
                }
            });


            this.SelectedIndexChanged += new EventHandler(delegate
            {
                int index=this.SelectedIndex;
                // DefaultIndex is an int auto-property, so it is 0 unless the caller sets it.
                if (IsItemDisabled(this.SelectedIndex) && this.SelectedIndex != DefaultIndex)
                {
                    // Assigning SelectedIndex raises this event again, so the new index is checked
                    // against the disabled list as well; a disabled DefaultIndex is then left as it is.
                    this.SelectedIndex = DefaultIndex;
                }
            });
        }
        /// <summary>
        /// 作为产生相应颜色绘制Item的依据，在绘制指定Index的前后用一次，判断是否要进行无效状态的绘制
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool IsItemDisabled(int index)
        {
            return lstDisabledIndex.Contains(index);
        }
        /// <summary>
        /// 清空所有index
        /// </summary>
        public void ClearDisabledIndex()
        {
            this.lstDisabledIndex.Clear();
        }
        /// <summary>
        /// 添加无效状态的index
        /// </summary>
        /// <param name="index"></param>
        public void AddDisabledIndex(int index)
        {
            // An index already in the list is ignored, so each index is stored only once.
            if (!this.lstDisabledIndex.Contains(index))
            {
                this.lstDisabledIndex.Add(index);
            }

        }
         public int DefaultIndex { get; set; }
        List<int> lstDisabledIndex = new List<int>();//放置无效索引的集合
        
        
    }
}
