/*
 * Shows a sign-up consent dialog that greets the user by name, puts their email into the consent
 * message and links to the agreement and privacy pages. Agreeing runs the Agreetosignup callback
 * with an empty string and then closes the form, while Cancel only closes it. Each link asks
 * WellaNoSystem.Instance for a URL and opens it through BrowserUtil.
 */
using TALRORO.Common;
using System;
using TALRORO.Common.Util;
namespace SecCamSystem.Forms
{
    /// <summary>
    /// Summary description for FormAgreeSignup.
    /// </summary>
    public class FormAgreeSignup : FormBase
    {
        /// <summary>
        /// Must be assigned before the Agree button is clicked, because btnAgree_Click invokes it
        /// with no null check.
        /// </summary>
        public System.Action<string> Agreetosignup;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbname;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel lkAgree;
        private System.Windows.Forms.LinkLabel lkPrivacy;
        private TALRORO.Common.Util.ChangeBackColorButton btnAgree;
        private TALRORO.Common.Util.ChangeBackColorButton btCancel;
        private SecCamSystem.Controls.MyLabel lbMessage;

        public FormAgreeSignup(string name,string email)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            lbname.Text = "Hi " + name + ",";
            lbMessage.Text = string.Format(lbMessage.Text, email);
        }

        private void btnAgree_Click(object sender, System.EventArgs e)
        {
            // The callback runs before Close, so the caller acts while the dialog is still open.
            Agreetosignup.Invoke("");
            Close();
        }
        private void btCancle_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        private void FormAgreeSignup_Load(object sender, System.EventArgs e)
        {

        }

        private void lkSelneTor_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetSigninAgreementUrl());
        }

        private void lkAgree_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Opens the same agreement URL as lkSelneTor_LinkClicked.
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetSigninAgreementUrl());
        }

        private void lkPrivacy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetPrivacyUrl());
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here, and base.Dispose runs whether or not
            // disposing is true.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbname = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lkAgree = new System.Windows.Forms.LinkLabel();
            this.lkPrivacy = new System.Windows.Forms.LinkLabel();
            this.btnAgree = new TALRORO.Common.Util.ChangeBackColorButton();
            this.btCancel = new TALRORO.Common.Util.ChangeBackColorButton();
            this.lbMessage = new SecCamSystem.Controls.MyLabel(this.components);
            this.SuspendLayout();
            // 
            // lbname
            // 
            this.lbname.AutoSize = true;
            this.lbname.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbname.Location = new System.Drawing.Point(33, 43);
            this.lbname.Name = "lbname";
            this.lbname.Size = new System.Drawing.Size(61, 19);
            this.lbname.TabIndex = 4;
            this.lbname.Text = "username,";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(168, 150);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(27, 14);
            this.label2.TabIndex = 8;
            this.label2.Text = "and";
            // 
            // lkAgree
            // 
            this.lkAgree.AutoSize = true;
            this.lkAgree.Location = new System.Drawing.Point(34, 150);
            this.lkAgree.Name = "lkAgree";
            this.lkAgree.Size = new System.Drawing.Size(138, 14);
            this.lkAgree.TabIndex = 9;
            this.lkAgree.TabStop = true;
            this.lkAgree.Text = "Membership Agreement";
            this.lkAgree.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkAgree_LinkClicked);
            // 
            // lkPrivacy
            // 
            this.lkPrivacy.AutoSize = true;
            this.lkPrivacy.Location = new System.Drawing.Point(192, 150);
            this.lkPrivacy.Name = "lkPrivacy";
            this.lkPrivacy.Size = new System.Drawing.Size(82, 14);
            this.lkPrivacy.TabIndex = 12;
            this.lkPrivacy.TabStop = true;
            this.lkPrivacy.Text = "Privacy Policy.";
            this.lkPrivacy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkPrivacy_LinkClicked);
            // 
            // btnAgree
            // 
            this.btnAgree.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.btnAgree.DisableColor = System.Drawing.Color.Empty;
            this.btnAgree.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAgree.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAgree.ForeColor = System.Drawing.Color.White;
            this.btnAgree.Location = new System.Drawing.Point(217, 194);
            this.btnAgree.Name = "btnAgree";
            this.btnAgree.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.btnAgree.OverColor = System.Drawing.Color.RoyalBlue;
            this.btnAgree.PressColor = System.Drawing.Color.RoyalBlue;
            this.btnAgree.Size = new System.Drawing.Size(132, 30);
            this.btnAgree.TabIndex = 118;
            this.btnAgree.Text = "Sign up FREE";
            this.btnAgree.UseVisualStyleBackColor = false;
            this.btnAgree.Click += new System.EventHandler(this.btnAgree_Click);
            // 
            // btCancel
            // 
            this.btCancel.BackColor = System.Drawing.Color.White;
            this.btCancel.DisableColor = System.Drawing.Color.Empty;
            this.btCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.ForeColor = System.Drawing.Color.Black;
            this.btCancel.Location = new System.Drawing.Point(62, 194);
            this.btCancel.Name = "btCancel";
            this.btCancel.NormalColor = System.Drawing.Color.White;
            this.btCancel.OverColor = System.Drawing.Color.Silver;
            this.btCancel.PressColor = System.Drawing.Color.Silver;
            this.btCancel.Size = new System.Drawing.Size(110, 30);
            this.btCancel.TabIndex = 119;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = false;
            this.btCancel.Click += new System.EventHandler(this.btCancle_Click);
            // 
            // lbMessage
            // 
            this.lbMessage.LineDistance = 5;
            this.lbMessage.Location = new System.Drawing.Point(34, 88);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(345, 58);
            this.lbMessage.TabIndex = 121;
            this.lbMessage.Text = "VSS will create a new SelneTor account associated with your Google account {0}. By clicking \"Sign up FREE\", you agree to the SelneTor";
            // 
            // FormAgreeSignup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(416, 238);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btnAgree);
            this.Controls.Add(this.lkPrivacy);
            this.Controls.Add(this.lkAgree);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbname);
            this.MinimizeBox = false;
            this.Name = "FormAgreeSignup";
            this.Text = "Agreement & Privacy Policy";
            this.Controls.SetChildIndex(this.lbname, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.lkAgree, 0);
            this.Controls.SetChildIndex(this.lkPrivacy, 0);
            this.Controls.SetChildIndex(this.btnAgree, 0);
            this.Controls.SetChildIndex(this.btCancel, 0);
            this.Controls.SetChildIndex(this.lbMessage, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
