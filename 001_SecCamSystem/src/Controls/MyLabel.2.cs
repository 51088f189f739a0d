/*
 * A Label that paints its own text, breaking it into lines with LineDistance extra pixels between
 * them and setting its own height to fit. Lines are broken only after characters that
 * StringUtil.IsPunctuation accepts. The text is scanned, and the last such character whose prefix
 * still fits within Width becomes the end of the line. A stretch with no such character is never
 * broken, and the text after the last break is drawn as one final line.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TALRORO.Common.Util;
namespace SecCamSystem.Controls
{
    public class MyLabel : Label
    {
        /// <summary>
        /// 使用默认的containter
        /// </summary>
        public MyLabel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 使用外部的containter
        /// </summary>
        /// <param name="container"></param>
        public MyLabel(IContainer container)
        {
            // Adding the label to the external container lets the container dispose it.
            container.Add(this);
            InitializeComponent();
        }
        int lineDistance = 5;
        /// <summary>
        /// 可以自行控制行间距
        /// </summary>
        public int LineDistance
        {
            get { return lineDistance; }
            set { lineDistance = value; }
        }
        private IContainer components;
        /// <summary>
        /// 绘制文字
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            string str = this.Text;
            Font font = this.Font;
            SolidBrush brush = new SolidBrush(this.ForeColor);
            SizeF sizef = g.MeasureString(this.Text, this.Font);
            //分割的行数
            int lineCount = Convert.ToInt32(sizef.Width / this.Width + 0.50);
            // The height is lines times the text height plus the gaps between lines. For example,
            // 3 lines of 18 px with LineDistance 5 give 54+10 = 64. Convert.ToInt16 throws if the
            // result exceeds 32767.
            this.Height = (int)Convert.ToInt16(sizef.Height * lineCount + lineDistance * (lineCount - 1));
            // AutoSize is turned off so the height set above is not recomputed by the base Label.
            this.AutoSize = false;
            float x = 0;
            StringFormat stringFormat = new StringFormat();
            int line = 0;
            int i = 0, index = 0, lastIndex = -1;
            int len = str.Length;
            for (i = index; i < len; i++)
            {
          
                /// 对于中文来说都是一些中文标点符号不能位于行的头部
                if (StringUtil.IsPunctuation(str[i]))
                {
                    /// 如果这个标点符号是可以在当前行绘制出来的话
                    /// 就将指针移动到这里
                    string singleStr = str.Substring(index, i - index + 1);
                    if (e.Graphics.MeasureString(singleStr, this.Font).Width <= this.Width)
                    {
                        lastIndex = i;
                    }
                    else
                    {
                        /// 在这行绘制出这些文字
                        if (lastIndex < index)
                        {
                            lastIndex = i;
                        }

                        singleStr = str.Substring(index, lastIndex - index + 1);
                        // Each line's top is line times (text height + LineDistance).
                        e.Graphics.DrawString(singleStr + " ", font, brush, x,
                            Convert.ToInt16(sizef.Height * line) + line * this.LineDistance, stringFormat);
                        line++;
                        index = lastIndex + 1;
                        // When the break was at an earlier punctuation, i is stepped back. The
                        // loop's increment then re-examines the current character as part of the
                        // new line.
                        if (lastIndex < i)
                        {
                            i--;
                        }
                    }
                }
                 
            }
            // Whatever follows the last break is drawn unwrapped; an empty remainder draws
            // nothing.
            string lastLine = str.Substring(index);
            if (!string.IsNullOrEmpty(lastLine))
            {
                e.Graphics.DrawString(lastLine, font, brush, x,
                                        Convert.ToInt16(sizef.Height * line) + line * this.LineDistance, stringFormat);
            }
        }
        /// <summary>
        ///  Release the Managed Resources and UnManaged resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is the Container created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
