/*
 * Runs the introduction: six bitmaps go to an introduction control that pages through them, and
 * this form reacts to its page changes. Each new page decides which overlay buttons are visible.
 * On the last two pages it also makes child controls of the control's lstPb entries visible and
 * clickable to open help or video pages. The start button and the control's Finished event both go
 * through finish, which raises FinishedSplash and then closes the form.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using TALRORO.Common;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using System.Web;



#endregion

namespace SecCamSystem.Forms
{
    public class FormIntroduce : FormBase
    {
        private System.ComponentModel.IContainer components = null;
        private SecCamSystem.Controls.ControlIntroduction controlIntroduction1;
        private SecCamSystem.Controls.ImageButton btnStart;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private SecCamSystem.Controls.ImageButton PlayBtn;
        private SecCamSystem.Controls.ImageButton BtnPlayIntro;

        public FormIntroduce()
        {
            InitializeComponent();
            // User painting with double buffering reduces flicker when the form repaints.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // There are six pictures, so Count - 1 is 5 and Count - 2 is 4 in the page handler;
            // its literal 4 and 5 match those positions only while the list keeps six entries.
            this.controlIntroduction1.Pictures = new List<Bitmap>()
            {
                Properties.Resources.splash1,
                Properties.Resources.splash2,
                Properties.Resources.splash3,
                Properties.Resources.splash4,
                Properties.Resources.tutorialvss,
                Properties.Resources.tutorial2

            };
            // Setting Parent places the play button among this form's controls.
            this.PlayBtn.Parent = this;
        }

        /// <summary>
        /// Raised by finish just before the form closes; with no subscriber, the start button never
        /// appears.
        /// </summary>
        public event EventHandler FinishedSplash;

        void controlIntroduction1_Finished(object sender, EventArgs e)
        {
            finish(sender, e);
        }

        void finish(object sender, EventArgs e)
        {
            if (FinishedSplash != null)
                FinishedSplash(this, e);
            this.Close();
        }

        void controlIntroduction1_ImageIndexChanged(object sender, MyPropertyChangedEventArgs<int> e)
        {
            // Example with six pictures: index 5 shows the start button (when subscribed) and
            // BtnPlayIntro, index 4 shows PlayBtn, and every other index hides all three.
            if (FinishedSplash != null && e.NewValue == this.controlIntroduction1.Pictures.Count -1)
            {
                btnStart.Visible = true;
            }
            else {
                btnStart.Visible = false;
            }
            if (e.NewValue == controlIntroduction1.Pictures.Count - 2)
            {
                PlayBtn.Visible = true;
            }
            else {
                PlayBtn.Visible = false;
            } 
            if (e.NewValue == controlIntroduction1.Pictures.Count - 1)
            {
                BtnPlayIntro.Visible = true;
            }
            else
            {
                BtnPlayIntro.Visible = false;
            }
            // Each arrival on page 4 or 5 adds a click subscription to a child of lstPb[2] or
            // lstPb[0]. Other pages remove one, because delegates compare by target and method, so
            // a new delegate finds the old subscription.
            if (e.NewValue == 4 || e.NewValue == 5)
            {
                this.controlIntroduction1.lstPb[1].Controls[0].Visible = true;
                this.controlIntroduction1.lstPb[2].Controls[0].Visible = true;
                this.controlIntroduction1.lstPb[0].Controls[0].Visible = true;
                if (e.NewValue == 5)
                {
                    this.controlIntroduction1.lstPb[0].Controls[0].Click += new System.EventHandler(this.BtnPlayIntro_Load);
                }
                else {
                    this.controlIntroduction1.lstPb[2].Controls[0].Click += new System.EventHandler(this.PlayBtn_Load);
                }
               
            }
            else
            {
                this.controlIntroduction1.lstPb[0].Controls[0].Visible = false;
                this.controlIntroduction1.lstPb[1].Controls[0].Visible = false;
                this.controlIntroduction1.lstPb[2].Controls[0].Visible = false;
                this.controlIntroduction1.lstPb[0].Controls[0].Click -= new System.EventHandler(this.BtnPlayIntro_Load);
                this.controlIntroduction1.lstPb[2].Controls[0].Click -= new System.EventHandler(this.PlayBtn_Load);

            }
        }

        void btnStart_Click(object sender, EventArgs e)
        {
            finish(sender, e);
        }

        /// <summary>
        /// Hides the overlay buttons while the pictures move; the page handler sets them again on
        /// an index change.
        /// </summary>
        void controlIntroduction1_StartMoving(object sender, EventArgs e)
        {
            btnStart.Visible = false;
            PlayBtn.Visible = false;
            BtnPlayIntro.Visible = false;

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase +"/help/supportvideos/video-for-win-vss.aspx");
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate("https://youtu.be/R96OL3zEmeU");
        }
        /// <summary>
        /// Opens the same page as the first link; wired to PlayBtn's click and to the page 4 child
        /// control.
        /// </summary>
        private void PlayBtn_Load(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }
        /// <summary>
        /// Opens the same video as the second link; wired to BtnPlayIntro's click and to the page 5
        /// child control.
        /// </summary>
        private void BtnPlayIntro_Load(object sender, EventArgs e)
        {
            BrowserUtil.Navigate("https://youtu.be/R96OL3zEmeU");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.controlIntroduction1 = new SecCamSystem.Controls.ControlIntroduction();
            this.btnStart = new SecCamSystem.Controls.ImageButton();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.PlayBtn = new SecCamSystem.Controls.ImageButton();
            this.BtnPlayIntro = new SecCamSystem.Controls.ImageButton();
            this.SuspendLayout();

            this.controlIntroduction1.BackColor = SystemColors.Window;
            this.controlIntroduction1.Dock = DockStyle.Fill;
            this.controlIntroduction1.Location = new Point(2, 30);
            this.controlIntroduction1.Margin = new Padding(0);
            this.controlIntroduction1.Name = "controlIntroduction1";
            this.controlIntroduction1.Pictures = null;
            this.controlIntroduction1.Size = new Size(856, 568);
            this.controlIntroduction1.TabIndex = 4;
            this.controlIntroduction1.ImageIndexChanged += new MyPropertyChangedEventHanlder<int>(this.controlIntroduction1_ImageIndexChanged);
            this.controlIntroduction1.Finished += new System.EventHandler(this.controlIntroduction1_Finished);
            this.controlIntroduction1.StartMoving += new System.EventHandler(this.controlIntroduction1_StartMoving);

            this.btnStart.Anchor = AnchorStyles.Bottom;
            this.btnStart.BackColor = Color.Transparent;
            this.btnStart.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnStart.BackImageMouseOver = null;
            this.btnStart.BackImageNormal = null;
            this.btnStart.BackImagePress = null;
            this.btnStart.ForeColor = Color.White;
            this.btnStart.ImageDisable = null;
            this.btnStart.ImageMouseOver = Properties.Resources.BtnSplashStartOver;
            this.btnStart.ImageNormal = Properties.Resources.BtnSplashStartNormal;
            this.btnStart.ImagePress = Properties.Resources.BtnSplashStartOver;
            this.btnStart.Location = new Point(325, 513);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(224, 64);
            this.btnStart.TabIndex = 5;
            this.btnStart.TextBoxHint = "";
            this.btnStart.TextContent = "";
            this.btnStart.Visible = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);

            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.Location = new Point(162, 558);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(157, 19);
            this.linkLabel1.TabIndex = 6;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Watch Tutorial Video";
            this.linkLabel1.Visible = false;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);

            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel2.Location = new Point(555, 558);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new Size(280, 19);
            this.linkLabel2.TabIndex = 7;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "SelneTor Service Introduction video";
            this.linkLabel2.Visible = false;
            this.linkLabel2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);

            this.PlayBtn.BackColor = Color.Transparent;
            this.PlayBtn.BackgroundImageLayout = ImageLayout.Stretch;
            this.PlayBtn.BackImageMouseOver = null;
            this.PlayBtn.BackImageNormal = null;
            this.PlayBtn.BackImagePress = null;
            this.PlayBtn.ForeColor = Color.Transparent;
            this.PlayBtn.ImageDisable = null;
            this.PlayBtn.ImageMouseOver = Properties.Resources.playvideo_normal;
            this.PlayBtn.ImageNormal = Properties.Resources.playvideo_focus;
            this.PlayBtn.ImagePress = Properties.Resources.playvideo_normal;
            this.PlayBtn.Location = new Point(387, 279);
            this.PlayBtn.Margin = new Padding(0);
            this.PlayBtn.Name = "PlayBtn";
            this.PlayBtn.Size = new Size(83, 42);
            this.PlayBtn.TextBoxHint = "";
            this.PlayBtn.TextContent = "";
            this.PlayBtn.Visible = false;
            this.PlayBtn.Click += new System.EventHandler(this.PlayBtn_Load);

            this.BtnPlayIntro.BackColor = Color.Transparent;
            this.BtnPlayIntro.BackgroundImageLayout = ImageLayout.Stretch;
            this.BtnPlayIntro.BackImageMouseOver = null;
            this.BtnPlayIntro.BackImageNormal = null;
            this.BtnPlayIntro.BackImagePress = null;
            this.BtnPlayIntro.ForeColor = Color.Transparent;
            this.BtnPlayIntro.ImageDisable = null;
            this.BtnPlayIntro.ImageMouseOver = Properties.Resources.playvideo_normal;
            this.BtnPlayIntro.ImageNormal = Properties.Resources.playvideo_focus;
            this.BtnPlayIntro.ImagePress = Properties.Resources.playvideo_normal;
            this.BtnPlayIntro.Location = new Point(389, 279);
            this.BtnPlayIntro.Margin = new Padding(0);
            this.BtnPlayIntro.Name = "BtnPlayIntro";
            this.BtnPlayIntro.Size = new Size(83, 42);
            this.BtnPlayIntro.TextBoxHint = "";
            this.BtnPlayIntro.TextContent = "";
            this.BtnPlayIntro.Visible = false;
            this.BtnPlayIntro.Click += new System.EventHandler(this.BtnPlayIntro_Load);

            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(860, 600);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.controlIntroduction1);
            this.MinimizeBox = false;
            this.Name = "FormIntroduce";
            this.Text = "SelneTor Introduction";
            this.Controls.SetChildIndex(this.controlIntroduction1, 0);
            this.Controls.SetChildIndex(this.btnStart, 0);
            this.Controls.SetChildIndex(this.linkLabel1, 0);
            this.Controls.SetChildIndex(this.linkLabel2, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

}
