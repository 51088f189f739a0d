using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common.Util;
using System.Security.Cryptography;
#if DEBUG
#endif

namespace SecCamSystem.Controls
{
    public class MyLabel : System.Windows.Forms.Label
    {
        private System.ComponentModel.IContainer components;
        int lineDistance = 5;
        public MyLabel()
        {            
            InitializeComponent();
        }
        public MyLabel(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }
        public int LineDistance
        {
            get { return lineDistance; }
            set { lineDistance = value; }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            
            Graphics g = e.Graphics;
            string txt = Text;
            System.Drawing.Font labelFont = Font;
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(ForeColor);
            SizeF sizeToCalcHeight = g.MeasureString(Text, Font);
            //粗略计算行数
            int nRadio = Convert.ToInt32((sizeToCalcHeight.Width / Width) + 0.5);
            // 计算所有文字所需高度
            Height = Convert.ToInt16(sizeToCalcHeight.Height * nRadio + lineDistance * (nRadio - 1));
            this.AutoSize = false;
            // 逐行描画
            float dX = 0f;            
            StringFormat fm = new StringFormat();            
            int lineNumber = 0;
            int currIndex = 0;
            int tmpIndex = 0;
            int textLength = txt.Length;
            for (int i = currIndex; i < textLength; i++)
            {
                if (StringUtil.IsPunctuation(txt[i]))
                {
                    string tmp = txt.Substring(currIndex, i - currIndex + 1);
                    if (tmpIndex < currIndex || e.Graphics.MeasureString(tmp, this.Font).Width <= this.Width)
                    {
                        tmpIndex = i;
                    }
                    else
                    {                         
                        tmp = txt.Substring(currIndex, tmpIndex - currIndex + 1);                         
                        e.Graphics.DrawString(tmp + " ", labelFont ,
                                    brush, dX, Convert.ToInt16(sizeToCalcHeight.Height * lineNumber) + lineNumber * LineDistance,fm);

                        lineNumber++;
                        currIndex = tmpIndex + 1;
                    }
                }   
            }

            string s = txt.Substring(currIndex);
            if (!string.IsNullOrEmpty(s))
            {
                e.Graphics.DrawString(s, labelFont ,
                    brush, dX, Convert.ToInt16(sizeToCalcHeight.Height * lineNumber) + lineNumber * LineDistance,fm);
            }
        }
        ///
        /// 清理所有正在使用的资源。
        ///
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

         private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
