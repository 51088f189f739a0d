/*
 * A ListView that always uses the LargeIcon view. Its LargeImageList is an empty ImageList whose
 * image size, LargeIconSize, sets the size of each item cell. When OwnerDraw is on, each item is
 * drawn as a 4:3 thumbnail loaded from the path in subitem 1, falling back to notfound.jpg. The
 * thumbnail goes into one of three columns, with subitem 3's text as a caption below it. The
 * caption is filled blue when the item's subitem 2 text matches that of the first selected item.
 * The bitmap being drawn is held in the field bmp between loading and drawing. Icon spacing is set
 * by sending a message straight to the native control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SecCamSystem.Controls
{
    /// <summary>
     /// 自定义的呈现效果的ListView
     /// </summary>
    public  class LargIconListView:ListView
    {
        #region  大图标模式下的设置
        /// <summary>
        /// 大图标的Item宽度初始值
        /// </summary>
        int imageListWidth = 80;
        /// <summary>
        /// 大图标的Item高度初始值
        /// </summary>
        int imageListHeight = 80;
        /// <summary>
        /// 背景色和边框之间的距离
        /// </summary>
        int backcolormargin = 5;
        /// <summary>
        /// 边框和图片之间的距离
        /// </summary>
        int imagemargin = 5;
        /// <summary>
        /// The native handle is passed as an int, which is why the caller uses Handle.ToInt32().
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(int Handle, int wMsg, int wParam, int lParam);
        const int LVM_FIRST = 0x1000;
        const int LVM_SETICONSPACING = LVM_FIRST + 23;
        const int WIDTHPADDING = 5;
        const int HEIGHTPADDING = 10;

        /// <summary>
        /// 大图标显示
        /// </summary>
        public LargIconListView()
        {
            // Creating the image list in the constructor means item cells have the 80x80 size from
            // the start.
            base.View = View.LargeIcon;
            setLargeImageList();
        }


        /// <summary>
        /// 大图标的Item大小
        /// </summary>
        public Size LargeIconSize
        {
            get
            {
                
                return new Size(imageListWidth,imageListHeight);
            }
            set
            {
                imageListWidth = value.Width;
                imageListHeight = value.Height;
                // The image list is rebuilt so the new size takes effect. It holds no images and
                // only sets the cell size.
                setLargeImageList();
            }
        }

        /// <summary>
        /// 设置大图标
        /// </summary>
        private void setLargeImageList()
        {
            ImageList imagelist = new ImageList();
            imagelist.ImageSize = new Size(imageListWidth, imageListHeight);
            LargeImageList = imagelist;
        }
        
        /// <summary>
        /// Item之间的间距
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetListViewItemSpacing(int x, int y)
        {
            // lParam carries x in the low 16 bits and y in the high 16 bits. For example, x=100
            // and y=120 give 120*65536+100 = 7864420.
            SendMessage(Handle.ToInt32(), LVM_SETICONSPACING, 0, y * 65536 + x);
        }
        /// <summary>
        /// 选择所有Item并绘制
        /// </summary>
        public void SelectAllItem()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                // Each index is added one by one, and Invalidate then repaints so the owner-drawn
                // highlight shows.
                this.SelectedIndices.Add(i);
            }
            this.Invalidate();
        }

        #region 重写虚方法

        Bitmap bmp;
        string selectsub;
        /// <summary>
        /// 重写绘制Item的方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // DrawDefault is set before base raises the DrawItem event, so handlers can still
            // change it.
            e.DrawDefault = true;
            base.OnDrawItem(e);
            // The custom thumbnail and caption are drawn only in owner-draw mode.
            if (this.OwnerDraw)
           {
            try
               {
                   Graphics g = e.Graphics;
                   //根据给出的item参数：Bounds矩形大小 获取绘制区域
                   int ox = e.Item.Bounds.Left;//绘图区域左上角坐标X
                   int oy = e.Item.Bounds.Top;//绘图区域左上角坐标Y
                   int swidth = e.Item.Bounds.Width;
                   int sheigh = e.Item.Bounds.Height; ;
                   //背景区域与边框
                   int x = ox + backcolormargin;
                   int y = oy ;
                   //边框与图片
                   int xpic = x + imagemargin;
                   int ypic = y + imagemargin;
                   int width = swidth - (imagemargin + backcolormargin);//区域宽度
                   // The image height is three quarters of the width. For example, a width of 70
                   // gives 52.
                   int heigh = width * 3 / 4;
                   //加载图片
                   getbitmap(e.Item);
                   //图片的左上角坐标
                   int margin_X = ((e.Item.ListView.ClientSize.Width -(width)*3)/4);
                   // The column is picked from the item's own left edge: under 80 is the first
                   // column, under 160 the second, and anything else the third. For example, ox 0
                   // gives xpic 10, which goes to column one at x=22. ox 85 gives xpic 95, which
                   // goes to column two at 70+44 = 114.
                   if(xpic<80){
                       xpic=margin_X;
                   }
                   else if (xpic < (80 * 2))
                   {
                       xpic = width + margin_X * 2;
                   }
                   else
                   {
                       xpic = width * 2 + margin_X * 3;
                   }
                   Rectangle dstRect = new Rectangle(xpic, ypic, width,heigh - HEIGHTPADDING);
                   g.DrawImage(bmp, dstRect);

                   //字符串格式设置
                    StringFormat sf = new   StringFormat(StringFormatFlags.NoClip);
                    sf.Alignment    =   StringAlignment.Center;//水平方向居中
                    sf.LineAlignment    =   StringAlignment.Center;//垂直方向居中
                    // The caption rectangle starts where the image ends and takes the rest of the
                    // item's height. ypic - oy equals imagemargin.
                    RectangleF rectf = new RectangleF(xpic, ypic + heigh - HEIGHTPADDING, width, sheigh - (ypic - oy + heigh - HEIGHTPADDING));
                    // selectsub is a field, so when nothing is selected it keeps the key from the
                    // last draw that saw a selection.
                    if (e.Item.ListView.SelectedItems.Count != 0)
                    {
                        // Items must have at least four subitems (indices up to 3). Otherwise an
                        // exception is thrown and caught below.
                        selectsub = e.Item.ListView.SelectedItems[0].SubItems[2].Text;
                    }
                    
                    if (selectsub == e.Item.SubItems[2].Text)
                    {
                        //绘制底色
                        g.FillRectangle((new SolidBrush(Color.DodgerBlue)), rectf);
                        g.DrawString(e.Item.SubItems[3].Text, e.Item.Font, (new SolidBrush(Color.White)), rectf, sf); 
 
                    }
                    else
                    {
                        g.DrawString(e.Item.SubItems[3].Text, e.Item.Font, (new SolidBrush(e.Item.ForeColor)), rectf, sf); 
                        
                    }
                    // bmp is reset to null so that getbitmap's null check loads the placeholder
                    // when the next item's file is missing.
                    bmp.Dispose();
                    bmp = null;
                    g.Dispose();


               }
               catch (Exception er)
               {
                    // Any failure is logged and the custom drawing for that item is abandoned.
                    // Examples are too few subitems, or a null bmp reaching DrawImage after both
                    // loads failed.
                    TALRORO.Common.Util.LogUtil.LogError(er);
               }
           }
          
        }
        /// <summary>
        /// 绘制子节点省略，同自绘列头一样
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
        }
        //获取图片
        private void getbitmap(ListViewItem item)
        {
            // Subitem 1 holds the image file path.
            getbitmap(item.SubItems[1].Text);
        }
        private void getbitmap(string imgpath)
        {
            try
            {
                // A missing or unreadable file is not an error here. bmp simply stays as it was.
                if (System.IO.File.Exists(imgpath))
                {
                    bmp = new Bitmap(imgpath); 
                }
            }
            catch
            {
            }
            if (bmp == null)
            {
                try
                {
                    // If the placeholder cannot be loaded either, bmp stays null.
                    string notfoundPath = Program.AppPath + "WebServerRoot\\notfound.jpg";
                    bmp = new Bitmap(notfoundPath); 
                }
                catch
                {}
            }
 
        }
        #endregion

        #endregion
    }
}
