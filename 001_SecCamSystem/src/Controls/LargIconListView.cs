/*
 * Shows items as large icons in three fixed columns. At draw time it loads each item's picture
 * from the path in SubItems[1] and centres the text of SubItems[3] beneath it as a caption. An
 * item counts as selected when its SubItems[2] matches that of the first selected item.
 * LargeIconSize sets the cell size through an empty ImageList, and SetListViewItemSpacing changes
 * spacing through a native message.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace SecCamSystem.Controls
{
    public class LargIconListView : ListView
    {
        private const int LVM_FIRST = 0x1000;
        private const int LVM_SETICONSPACING = LVM_FIRST + 23;
        private const int WIDTHPADDING = 5;
        private const int HEIGHTPADDING = 10;
        private int imageListWidth = 80;
        private int imageListHeight = 80;
        private int backcolormargin = 5;
        private int imagemargin = 5;
        Bitmap bmp;
        /// <summary>
        /// Key from SubItems[2] of the first selected item, kept between draw calls; when nothing
        /// is selected it keeps the last value seen.
        /// </summary>
        string selectsub;
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(
                          int Handle, // 窗口句柄
                          int wMsg, // 消息
                          int wParam, // 其他参数
                          int lParam // 其他参数
                          );
        public LargIconListView()
        {
            this.View = System.Windows.Forms.View.LargeIcon;
            setLargeImageList();
        }
        public Size LargeIconSize
        {
            set
            {
                imageListWidth = value.Width;
                imageListHeight = value.Height;
                this.setLargeImageList();
            }
            get
            {
                return new Size(imageListWidth, imageListHeight);
            }
        }
        /// <summary>
        /// The ImageList holds no images; its ImageSize sets the large-icon cell size, while
        /// pictures are drawn directly in OnDrawItem.
        /// </summary>
        private void setLargeImageList()
        {
            ImageList imagelist = new ImageList();
            imagelist.ImageSize = new System.Drawing.Size(imageListWidth, imageListHeight);
            this.LargeImageList = imagelist;
        }
        public void SetListViewItemSpacing(int x, int y)
        {
            // lParam packs y into the high word and x into the low word: x=100, y=120 gives
            // 120*65536+100 = 7864420.
            SendMessage(this.Handle.ToInt32(), LVM_SETICONSPACING, 0, y * 65536 + x);
        }
        public void SelectAllItem()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                SelectedIndices.Add(i);
            }
            this.Invalidate();
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
            if (OwnerDraw)
            {
                try
                {
                    Graphics g = e.Graphics;
                    int itemleft = e.Item.Bounds.Left;
                    int itemtop = e.Item.Bounds.Top;
                    int itemwidth = e.Item.Bounds.Width;
                    int itemheight = e.Item.Bounds.Height;
                    int backcolorx = itemleft + backcolormargin;
                    int backcolory = itemtop;
                    int imagex = backcolorx + imagemargin;
                    int imagey = backcolory + imagemargin;
                    // The picture is the item width less both 5-pixel margins, and its height is
                    // three quarters of that. A 110-pixel item gives 100 by 75, drawn 65 high
                    // after HEIGHTPADDING.
                    int imagewidth = itemwidth - (imagemargin + backcolormargin);
                    int imageheight = imagewidth * 3 / 4;
                    getbitmap(e.Item);
                    // Splits the width left over by three pictures into four equal gaps: a
                    // 600-pixel client width with 100-pixel pictures gives (600-300)/4 = 75.
                    int paddingnumber = (e.Item.ListView.ClientSize.Width - imagewidth * 3) / 4;
                    // The column comes from the item's left edge plus 10. Items at left 0, 110 and
                    // 220 give 10, 120 and 230, which place the pictures at 75, 250 and 425.
                    if (imagex < 80)
                    {
                        imagex = paddingnumber;
                    }
                    else if (imagex < 160)
                    {
                        imagex = imagewidth + paddingnumber * 2;
                    }
                    else
                    {
                        imagex = imagewidth * 2 + paddingnumber * 3;
                    }
                    Rectangle imagerectangle = new Rectangle(imagex, imagey, imagewidth, imageheight - HEIGHTPADDING);
                    g.DrawImage(bmp, imagerectangle);
                    StringFormat _format = new StringFormat(StringFormatFlags.NoClip);
                    _format.Alignment = StringAlignment.Center;
                    _format.LineAlignment = StringAlignment.Center;
                    // The caption fills the item below the picture; imagey is 5 pixels below
                    // itemtop, so in the example the height is itemheight minus 70.
                    RectangleF textRectangle = new RectangleF(imagex, imagey + imageheight - HEIGHTPADDING, imagewidth, itemheight - (imagey - itemtop + imageheight - HEIGHTPADDING));

                    if (e.Item.ListView.SelectedItems.Count != 0)
                    {
                        selectsub = e.Item.ListView.SelectedItems[0].SubItems[2].Text;
                    }
                    if (selectsub == e.Item.SubItems[2].Text)
                    {
                        g.FillRectangle(new SolidBrush(Color.DodgerBlue), textRectangle);
                        g.DrawString(e.Item.SubItems[3].Text, e.Item.Font, new SolidBrush(Color.White), textRectangle, _format);
                    }
                    else
                    {
                        g.DrawString(e.Item.SubItems[3].Text, e.Item.Font, new SolidBrush(e.Item.ForeColor), textRectangle, _format);
                    }
                    // The bitmap is loaded for each draw and released here, so bmp is null when
                    // getbitmap runs for the next item.
                    bmp.Dispose();
                    bmp = null;
                    g.Dispose();
                }
                catch (Exception ex)
                {
                    // Errors are logged, such as DrawImage getting a null bmp when no picture
                    // loaded, and the item keeps only its default drawing.
                    TALRORO.Common.Util.LogUtil.LogError(ex);
                }
            }
        }
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
        }
        private void getbitmap(ListViewItem item)
        {
            getbitmap(item.SubItems[1].Text);
        }
        private void getbitmap(string imgpath)
        {
            try
            {
                // A missing file or a load error leaves bmp null, so the finally block loads
                // notfound.jpg under Program.AppPath instead; if that also fails, bmp stays null.
                if (System.IO.File.Exists(imgpath))
                {
                    bmp = new Bitmap(imgpath);
                }
            }
            catch
            {

            }
            finally
            {
                if (bmp == null)
                {
                    try
                    {
                        string noimg = Program.AppPath + "WebServerRoot\\notfound.jpg";
                        bmp = new Bitmap(noimg);
                    }
                    catch { }
                }
            }

        }
    }
}
