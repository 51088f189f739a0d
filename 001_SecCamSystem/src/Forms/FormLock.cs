/*
 * Shows a modal lock prompt whose result tells the caller how to lock: No for desktop, OK for the
 * app only, and Cancel when the dialog is dismissed. The checkbox writes the password-lock
 * preference to the config and saves it at once. When that preference is off, either lock choice
 * first needs FormUnlock to return OK.
 */
using System;
using System.Windows.Forms;
using SecCamSystem.Resources;

namespace SecCamSystem.Forms
{
	public class FormLock : FormBase
	{
		#region Designer Code

        

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion

		#region Initialize

		/// <summary>
		/// Passing true disables the desktop button, so only the app lock and Cancel remain.
		/// </summary>
		public FormLock(bool lockdesktop = false)
		{
			InitializeComponent();

            myLabel2.Text = AppResource.Lock_BeforeLock;

            // Default Value
            cbpassword.Checked = Program.Conf.lockwithpassword;

            btnLockbyapplication.Enabled = !lockdesktop;
		}		
		#endregion

		#region User Interface

        private void btnLockBySystem_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
         }		
        /// <summary>
        /// If password lock is off and a security password exists, the user must pass FormUnlock
        /// first; otherwise the dialog stays open.
        /// </summary>
        private void btnLockbyapplication_Click(object sender, EventArgs e)
        {
            // 비밀번호 사용하다가 끄는 경우는 여기서 해제하도록한다.
            if (!Program.Conf.lockwithpassword)
            {
                if (MainForm.Conf.HasSecurityPassword)
                {
                    var dlg = new FormUnlock(true);
                    var ret = dlg.ShowDialog(this);
                    if (ret != DialogResult.OK) return;
                }
            }

            DialogResult = DialogResult.No;
            Close();
         }		
        /// <summary>
        /// DialogResult is not set here, so a modal ShowDialog reports Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Unlike the desktop button, this asks for FormUnlock whenever password lock is off, even
        /// without a security password.
        /// </summary>
        private void btlockapp_Click(object sender, EventArgs e)
        {
            // 비밀번호 사용하다가 끄는 경우는 여기서 해제하도록한다.
            if (!Program.Conf.lockwithpassword)
            {
                var dlg = new FormUnlock(true);
                var ret = dlg.ShowDialog(this);
                if (ret != DialogResult.OK) return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The constructor's Checked assignment also triggers this when the stored value is true,
        /// saving the same value again.
        /// </summary>
        private void cbpassword_CheckedChanged(object sender, EventArgs e)
        {
            Program.Conf.lockwithpassword = cbpassword.Checked;
            Program.SaveConfig();
        }


        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLock));
            this.btnLockbyapplication = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.myLabel1 = new SecCamSystem.Controls.MyLabel(this.components);
            this.myLabel2 = new SecCamSystem.Controls.MyLabel(this.components);
            this.btlockapp = new System.Windows.Forms.Button();
            this.cbpassword = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnLockbyapplication
            // 
            this.btnLockbyapplication.Location = new System.Drawing.Point(79, 193);
            this.btnLockbyapplication.Name = "btnLockbyapplication";
            this.btnLockbyapplication.Size = new System.Drawing.Size(100, 23);
            this.btnLockbyapplication.TabIndex = 5;
            this.btnLockbyapplication.Text = "Lock desktop";
            this.btnLockbyapplication.UseVisualStyleBackColor = true;
            this.btnLockbyapplication.Click += new System.EventHandler(this.btnLockbyapplication_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(335, 193);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // myLabel1
            // 
            this.myLabel1.LineDistance = 5;
            this.myLabel1.Location = new System.Drawing.Point(30, 128);
            this.myLabel1.Name = "myLabel1";
            this.myLabel1.Size = new System.Drawing.Size(186, 16);
            this.myLabel1.TabIndex = 9;
            this.myLabel1.Text = "Lock SelneTor VSS now?";
            // 
            // myLabel2
            // 
            this.myLabel2.LineDistance = 5;
            this.myLabel2.Location = new System.Drawing.Point(30, 54);
            this.myLabel2.Name = "myLabel2";
            this.myLabel2.Size = new System.Drawing.Size(439, 58);
            this.myLabel2.TabIndex = 11;
            this.myLabel2.Text = resources.GetString("myLabel2.Text");
            // 
            // btlockapp
            // 
            this.btlockapp.Location = new System.Drawing.Point(208, 193);
            this.btlockapp.Name = "btlockapp";
            this.btlockapp.Size = new System.Drawing.Size(103, 23);
            this.btlockapp.TabIndex = 12;
            this.btlockapp.Text = "Lock VSS Only";
            this.btlockapp.UseVisualStyleBackColor = true;
            this.btlockapp.Click += new System.EventHandler(this.btlockapp_Click);
            // 
            // cbpassword
            // 
            this.cbpassword.AutoSize = true;
            this.cbpassword.Location = new System.Drawing.Point(33, 158);
            this.cbpassword.Name = "cbpassword";
            this.cbpassword.Size = new System.Drawing.Size(207, 18);
            this.cbpassword.TabIndex = 13;
            this.cbpassword.Text = "I remember my Secure Password";
            this.cbpassword.UseVisualStyleBackColor = true;
            this.cbpassword.CheckedChanged += new System.EventHandler(this.cbpassword_CheckedChanged);
            // 
            // FormLock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 242);
            this.Controls.Add(this.cbpassword);
            this.Controls.Add(this.btlockapp);
            this.Controls.Add(this.myLabel2);
            this.Controls.Add(this.myLabel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLockbyapplication);
            this.MinimizeBox = false;
            this.Name = "FormLock";
            this.Text = "Lock Screen";
            this.Controls.SetChildIndex(this.btnLockbyapplication, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.myLabel1, 0);
            this.Controls.SetChildIndex(this.myLabel2, 0);
            this.Controls.SetChildIndex(this.btlockapp, 0);
            this.Controls.SetChildIndex(this.cbpassword, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnLockbyapplication;
        private System.Windows.Forms.Button btnCancel;
        private Controls.MyLabel myLabel1;
        private Controls.MyLabel myLabel2;
        private System.Windows.Forms.Button btlockapp;
        private System.Windows.Forms.CheckBox cbpassword;
    }
}
