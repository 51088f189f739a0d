/*
 * Small dialog asking the user to upgrade licenses, or, with the bool constructor given true, to
 * renew a trial. Clicking its button sets the supplied CameraSettings' upgrade flag (when one was
 * given) and the public isrefrsh flag, then closes. Both stay readable on the instance after
 * closing.
 */
using SecCamSystem.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
    public class Formupgrade : FormBase
    {
        private CameraSettings cs;
        /// <summary>
        /// Stays false unless the button was clicked; closing the window any other way leaves it
        /// false.
        /// </summary>
        public bool isrefrsh;
        private IContainer components;
        private MyLabel myLabel1;
        private Button button1;
        public CameraSettings CS
        {
            get
            {
                return cs;
            }

        }
        /// <summary>
        /// Only this constructor sets cs; the other two leave it null.
        /// </summary>
        public Formupgrade(CameraSettings setting)
        {
            cs = setting;
            InitializeComponent();
        }
        public Formupgrade()
        {
            InitializeComponent();
        }
        /// <summary>
        /// With false, the upgrade texts set by InitializeComponent remain.
        /// </summary>
        public Formupgrade(bool isrenew)
        {
            InitializeComponent();
            if (isrenew)
            {
                this.Text = "Renew";
                button1.Text = "Renew";
                myLabel1.Text = "Please renew free trial on www.SelneTor.com, then click Renew to refresh your account.";
            }
        }
        /// <summary>
        /// The null check covers dialogs built without CameraSettings.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (cs != null)
            {
                cs.upgrade = true;
            }
            isrefrsh = true;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.myLabel1 = new MyLabel(this.components);
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // myLabel1
            // 
            this.myLabel1.LineDistance = 5;
            this.myLabel1.Location = new Point(26, 51);
            this.myLabel1.Name = "myLabel1";
            this.myLabel1.Size = new Size(333, 58);
            this.myLabel1.TabIndex = 4;
            this.myLabel1.Text = "Please upgrade or order more camera licenses on www.SelneTor.com, then click Refresh to refresh your available camera licenses.";
            // 
            // button1
            // 
            this.button1.Location = new Point(235, 122);
            this.button1.Name = "button1";
            this.button1.Size = new Size(107, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "Refresh Licenses";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // Formupgrade
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(386, 157);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.myLabel1);
            this.MinimizeBox = false;
            this.Name = "Formupgrade";
            this.Text = "Upgrade/Order More Licenses";
            this.Controls.SetChildIndex(this.myLabel1, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.ResumeLayout(false);
        }
    }
}
