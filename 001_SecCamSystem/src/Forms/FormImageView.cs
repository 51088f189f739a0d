/*
 * Plays the pictures listed by a history-records form as a slideshow and lets the user step
 * through them by hand or pause and resume. Each timer tick loads the file at the shared index
 * into the picture box and moves the index on, wrapping to the start. A speed change sets a new
 * interval and rebuilds the tick handler through LoadImage, which restarts the count. Next, Back
 * and the ticks all read and write the same index.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Timers;




#endregion

namespace SecCamSystem.Forms
{
    public class FormImageView : FormBase
    {
        FormHistoryRecords cw;
        /// <summary>
        /// File paths; each picture is read from disk when it is displayed.
        /// </summary>
        private List<string> lstView = new List<string>();
        /// <summary>
        /// Timer interval in milliseconds; it reaches the timer only when LoadImage runs.
        /// </summary>
        private int frequency;
        private int index;
        private System.Timers.Timer timer = new System.Timers.Timer();
        // The one tick handler: LoadImage runs again on a speed change and replaces it.
        private ElapsedEventHandler tick;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;

        public FormImageView(FormHistoryRecords formhistoryrecords)
        {
            InitializeComponent();
            cw = formhistoryrecords;
            lstView = formhistoryrecords.lstDisplay;
            // Ticks run on the window's thread, like Next and Back.
            timer.SynchronizingObject = this;
            comboBox1.SelectedItem = "1X";
            frequency = 1000;
            LoadImage();
        }
      

        public FormHistoryRecords formhistoryrecords
        {
            get { return cw; }
        }
       

        /// <summary>
        /// Item position i gives an interval of 1000/(i+1) with integer division: 1X is 1000, 2X is
        /// 500, 3X is 333 and 4X is 250. The match is by reference against the combo's own items.
        /// </summary>
        void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < 4; i++)
            {

                if (comboBox1.SelectedItem == comboBox1.Items[i])
                {

                    frequency = 1000 / (i + 1);
                    // While the index is on the last picture, the new value is only stored; the
                    // timer keeps its old interval and handler until LoadImage runs again.
                    if (index != lstView.Count - 1)
                    {
                        LoadImage();
                    }

                }
            }

        }


        private void LoadImage()
        {
            timer.Interval = frequency;
            // Each call gets a fresh counter captured by the new handler, so after a speed change
            // the index starts again at 0; with three files it runs 0, 1, 2, 0 and so on.
            int flag = 0;
            timer.Elapsed -= tick;
            tick = delegate
            {
                Image img = Image.FromFile(lstView[index]);
                // The picture shown before is released, and its file with it.
                using (pictureBox1.Image) pictureBox1.Image = img;
                index = flag;
                flag++;
                if (flag == lstView.Count)
                {
                    flag = 0;
                }

            };
            timer.Elapsed += tick;
            timer.Start();


        }
      

        private void button1_Click(object sender, EventArgs e)
        {


            // While the timer runs, the next tick shows the picture at this index and then
            // overwrites index from its own counter.
            index++;
            if (index == lstView.Count)
            {
                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "This is the last picture");
                index = lstView.Count - 1;
            }
            Image img = Image.FromFile(lstView[index]);
            using (pictureBox1.Image) pictureBox1.Image = img;

        }

        private void button2_Click(object sender, EventArgs e)
        {
            index--;
            if (index < 0)
            {
                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "This is the first picture");
                index = 0;
            }
            Image img = Image.FromFile(lstView[index]);
            using (pictureBox1.Image) pictureBox1.Image = img;
        }

        /// <summary>
        /// Stopping keeps the handler and its counter, so Start resumes the count where it left
        /// off.
        /// </summary>
        void button3_Click(object sender, EventArgs e)
        {
            timer.Stop();

        }

        void button4_Click(object sender, EventArgs e)
        {
            timer.Start();

        }

        protected override void Dispose(bool disposing)
        {
            // The slideshow stops with the window.
            if (disposing)
            {
                timer.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new Point(50, 33);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(946, 655);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;

            this.button1.Location = new Point(462, 698);
            this.button1.Name = "button1";
            this.button1.Size = new Size(48, 22);
            this.button1.TabIndex = 4;
            this.button1.Text = "Next";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);

            this.button2.Location = new Point(300, 697);
            this.button2.Name = "button2";
            this.button2.Size = new Size(48, 22);
            this.button2.TabIndex = 5;
            this.button2.Text = "Back";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);

            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "1X",
            "2X",
            "3X",
            "4X"});
            this.comboBox1.Location = new Point(516, 698);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(45, 22);
            this.comboBox1.TabIndex = 6;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);

            this.button3.Location = new Point(408, 698);
            this.button3.Name = "button3";
            this.button3.Size = new Size(48, 22);
            this.button3.TabIndex = 7;
            this.button3.Text = "stop";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);

            this.button4.Location = new Point(354, 697);
            this.button4.Name = "button4";
            this.button4.Size = new Size(48, 22);
            this.button4.TabIndex = 8;
            this.button4.Text = "start";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);

            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1046, 732);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "FormImageView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormImageView";
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.button2, 0);
            this.Controls.SetChildIndex(this.comboBox1, 0);
            this.Controls.SetChildIndex(this.button3, 0);
            this.Controls.SetChildIndex(this.button4, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
