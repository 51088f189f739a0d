/*
 * Shows ways to view cameras: app-store and web links, plus a button for recorded footage. The
 * constructor fills the {0} placeholders that InitializeComponent puts in three texts, depending
 * on the main form's selected camera window. The button opens FormHistoryRecords for that camera,
 * and the links open a store page or a browser at an auto-logon URL.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using TALRORO.Common.Enums;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.FluentFTPExtended;
using TALRORO.WindowsPhoneDataEntities.MOD;
using Newtonsoft.Json.Linq;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.Properties;
using SecCamSystem.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.APILibrary;

namespace SecCamSystem.Forms
{
    public class FormViewer : FormBase
    {
        private IContainer components;

        private Button button1;

        private MyLabel myLabel1;

        private MyLabel myLabel2;

        private MyLabel myLabel3;
        private Label label1;
        private PictureBox pictureBox1;
        private Label label2;
        private LinkLabel lkviewer;
        private Label label3;
        private LinkLabel lkbrower;
        private Label label4;
        private Label label5;
        private LinkLabel lkSelneTor;
        private Label label6;

        /// <summary>
        /// Each {0} template is formatted exactly once here. With a selected camera named "Door"
        /// that passes CheckSelectedCamera, the button reads " View footage of the selected camera
        /// (Door)". The null case and the failed-check case give identical texts and hide the
        /// button.
        /// </summary>
        public FormViewer()
        {
            this.InitializeComponent();
            
            if (MainForm.CurrentMainForm.SelectedCameraWindow == null)
            {
                this.myLabel1.Text = string.Format(myLabel1.Text, "There are no cameras. You must add a camera first to view it.");
                this.myLabel3.Text = string.Format(this.myLabel3.Text, "add");
                this.button1.Visible = false;
            }
            else if (MainForm.CurrentMainForm.CheckSelectedCamera(MainForm.CurrentMainForm.SelectedCameraWindow))
            {
                this.myLabel1.Text = string.Format(myLabel1.Text, "");
                this.myLabel3.Text = string.Format(this.myLabel3.Text, "select");
                this.button1.Text = string.Format(this.button1.Text, MainForm.CurrentMainForm.SelectedCameraWindow.Camobject.name);
                this.button1.Visible = true;
            }
            else
            {
                this.myLabel1.Text = string.Format(myLabel1.Text, "There are no cameras. You must add a camera first to view it.");
                this.myLabel3.Text = string.Format(this.myLabel3.Text, "add");
                this.button1.Visible = false;
            }
        }
       
        /// <summary>
        /// Reads the selection again at click time rather than reusing the constructor's result;
        /// the history dialog is shown modally, owned by the main form.
        /// </summary>
        private void btnViewRecords_Click(object sender, EventArgs e)
        {
            if (MainForm.CurrentMainForm.SelectedCameraWindow == null)
            {
                MessageBoxGalriTra.Show(this, AppResource.SelectOneCamera);
                return;
            }
            FormHistoryRecords formHistoryRecords = new FormHistoryRecords(MainForm.CurrentMainForm.SelectedCameraWindow);
            formHistoryRecords.ShowDialog(MainForm.CurrentMainForm);
        }

        /// <summary>
        /// Opens a ms-windows-store product-page URI through the WinRT Launcher; the returned async
        /// operation is not awaited.
        /// </summary>
        private void lkviewer_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://pdp/?ProductId=YOUR_STORE_PRODUCT_ID"));
        }

        /// <summary>
        /// This link and the one below navigate to the same auto-logon URL for the camera list
        /// page.
        /// </summary>
        private void lkbrower_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetAutoLogonUrl("/Camera/CameraList.aspx"));
        }

        private void lkSelneTor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetAutoLogonUrl("/Camera/CameraList.aspx"));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// label1, label2 and label4 are rows of underscores used as horizontal separators.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.button1 = new Button();
            this.myLabel1 = new MyLabel(this.components);
            this.myLabel2 = new MyLabel(this.components);
            this.myLabel3 = new MyLabel(this.components);
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.label2 = new Label();
            this.lkviewer = new LinkLabel();
            this.label3 = new Label();
            this.lkbrower = new LinkLabel();
            this.label4 = new Label();
            this.label5 = new Label();
            this.lkSelneTor = new LinkLabel();
            this.label6 = new Label();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.button1.Location = new Point(117, 429);
            this.button1.Name = "button1";
            this.button1.Size = new Size(377, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = " View footage of the selected camera ({0})";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.btnViewRecords_Click);
            // 
            // myLabel1
            // 
            this.myLabel1.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.myLabel1.LineDistance = 5;
            this.myLabel1.Location = new Point(28, 47);
            this.myLabel1.Name = "myLabel1";
            this.myLabel1.Size = new Size(585, 37);
            this.myLabel1.TabIndex = 10;
            this.myLabel1.Text = "SelneTor VSS supports both cloud & local recording; it also supports live viewing, playback and 2-way video calling from anywhere. {0}";
            // 
            // myLabel2
            // 
            this.myLabel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.myLabel2.LineDistance = 5;
            this.myLabel2.Location = new Point(22, 343);
            this.myLabel2.Name = "myLabel2";
            this.myLabel2.Size = new Size(200, 16);
            this.myLabel2.TabIndex = 11;
            this.myLabel2.Text = "To view cameras on this PC, please";
            // 
            // myLabel3
            // 
            this.myLabel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.myLabel3.LineDistance = 5;
            this.myLabel3.Location = new Point(22, 396);
            this.myLabel3.Name = "myLabel3";
            this.myLabel3.Size = new Size(577, 16);
            this.myLabel3.TabIndex = 12;
            this.myLabel3.Text = "To view or access locally recorded camera footage, please {0} a camera first.";
            // 
            // label1
            // 
            this.label1.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(4, 84);
            this.label1.Name = "label1";
            this.label1.Size = new Size(633, 29);
            this.label1.TabIndex = 15;
            this.label1.Text = "_________________________________________________________________________________________";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.VSSViewer;
            this.pictureBox1.Location = new Point(25, 163);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(588, 144);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(4, 310);
            this.label2.Name = "label2";
            this.label2.Size = new Size(633, 29);
            this.label2.TabIndex = 17;
            this.label2.Text = "_________________________________________________________________________________________";
            // 
            // lkviewer
            // 
            this.lkviewer.AutoSize = true;
            this.lkviewer.LinkColor = Color.Black;
            this.lkviewer.Location = new Point(222, 343);
            this.lkviewer.Name = "lkviewer";
            this.lkviewer.Size = new Size(143, 14);
            this.lkviewer.TabIndex = 18;
            this.lkviewer.TabStop = true;
            this.lkviewer.Text = "install SelneTor Viewer";
            this.lkviewer.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkviewer_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(364, 343);
            this.label3.Name = "label3";
            this.label3.Size = new Size(18, 14);
            this.label3.TabIndex = 19;
            this.label3.Text = "or";
            // 
            // lkbrower
            // 
            this.lkbrower.AutoSize = true;
            this.lkbrower.LinkColor = Color.Black;
            this.lkbrower.Location = new Point(381, 343);
            this.lkbrower.Name = "lkbrower";
            this.lkbrower.Size = new Size(97, 14);
            this.lkbrower.TabIndex = 20;
            this.lkbrower.TabStop = true;
            this.lkbrower.Text = "open a browser.";
            this.lkbrower.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbrower_LinkClicked);
            // 
            // label4
            // 
            this.label4.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.Location = new Point(4, 363);
            this.label4.Name = "label4";
            this.label4.Size = new Size(633, 29);
            this.label4.TabIndex = 21;
            this.label4.Text = "_________________________________________________________________________________________";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(22, 108);
            this.label5.Margin = new Padding(3);
            this.label5.Name = "label5";
            this.label5.Size = new Size(430, 14);
            this.label5.TabIndex = 22;
            this.label5.Text = "To view/call your cameras from anywhere on another device, please log in to";
            // 
            // lkSelneTor
            // 
            this.lkSelneTor.AutoSize = true;
            this.lkSelneTor.LinkColor = Color.Black;
            this.lkSelneTor.Location = new Point(450, 108);
            this.lkSelneTor.Name = "lkSelneTor";
            this.lkSelneTor.Size = new Size(123, 14);
            this.lkSelneTor.TabIndex = 23;
            this.lkSelneTor.TabStop = true;
            this.lkSelneTor.Text = "www.selnetor.com";
            this.lkSelneTor.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkSelneTor_LinkClicked);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(22, 131);
            this.label6.Name = "label6";
            this.label6.Size = new Size(466, 14);
            this.label6.TabIndex = 24;
            this.label6.Text = "or scan the QR code below to install SelneTor Viewer for iOS, Android & Windows.";
            // 
            // FormViewer
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lkSelneTor);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lkbrower);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lkviewer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.myLabel2);
            this.Controls.Add(this.myLabel1);
            this.Controls.Add(this.myLabel3);
            this.MinimizeBox = false;
            this.Name = "FormViewer";
            this.Text = "SelneTor Viewers";
            this.Controls.SetChildIndex(this.myLabel3, 0);
            this.Controls.SetChildIndex(this.myLabel1, 0);
            this.Controls.SetChildIndex(this.myLabel2, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.lkviewer, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.lkbrower, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.lkSelneTor, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
