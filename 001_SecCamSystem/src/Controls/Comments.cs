/*
 * A five-star rating control built from picture boxes, whose order in Controls (Comment1 to
 * Comment5) sets which star is first. A click resets every box to the empty image, then stars
 * boxes from the first up to the clicked one and stores that count in commentlevel. GradeBind
 * instead shows a preset value taken from setGradeNum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    public partial class Comments : UserControl
    {
        private int _commentlevel = 0;
        private int _setGradeNum;
        public Comments()
        {
            InitializeComponent();
        }
        public int commentlevel
        {
            get { return _commentlevel; }
            set { _commentlevel = value; }
        }
        public int setGradeNum
        {
            get { return _setGradeNum; }
            set { _setGradeNum = value; }
        }

        /// <summary>
        /// Example: clicking Comment3 stars the first three boxes, ends the loop with i = 3 and
        /// sets commentlevel to 3.
        /// </summary>
        private void PictureClick(object sender, EventArgs e)
        {
            foreach (var c in this.Controls)
            {
                if (c is PictureBox)
                {
                    (c as PictureBox).Image = Properties.Resources.empty;
                }
            }

            var current = sender as PictureBox;
            int i = 0;
            foreach (var c in this.Controls)
            {
                if (c is PictureBox)
                {
                    (c as PictureBox).Image = Properties.Resources.star;

                    var nn = c as PictureBox;
                    i++;
                    if (nn == current)
                    {
                        break;
                    }
                }
            }
            commentlevel = i;
        }
        /// <summary>
        /// Stars the first setGradeNum controls without clearing the others first; 0 stars none,
        /// and any value at or above the control count stars all five.
        /// </summary>
        public void GradeBind()
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (setGradeNum == i)
                {
                    break;
                }
                Control c = this.Controls[i];
                if (c is PictureBox)
                {
                    (c as PictureBox).Image = Properties.Resources.star;
                }
            }
            commentlevel = setGradeNum;
        }
    }
}
