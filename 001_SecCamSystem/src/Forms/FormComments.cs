/*
 * When Send is clicked, the star count is read from comments1 and a zero count is refused.
 * Otherwise an email is built from the support address setting, the user name, the version and the
 * trimmed comment text, and handed to APIUtil with a callback. The callback does all its work on
 * the controls through mUISync: it hides the progress message, re-enables Send, and shows either
 * the failure or the follow-up. The follow-up is the store review for four or five stars and a
 * thank-you otherwise. Cancel only closes.
 */
using System;
using System.Windows.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// The user's rating (stars of the Comments control) and comments on the program, sent to
    /// support by email through the web API. A rating of four or five stars then offers the store
    /// review (FormWriteComments). isAutoShown: the program asked by itself, so Cancel reads "Later".
    /// </summary>
    public partial class FormComments : FormBase
    {
        public FormComments(bool isAutoShown)
        {
            InitializeComponent();
            if (isAutoShown)
            {
                btnCancel.Text = "Later";
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            int stars = comments1.commentlevel;
            // Zero means no star was picked, so nothing is sent.
            if (stars == 0)
            {
                MessageBoxGalriTra.Show(this, "Please rate the program with the stars.");
                return;
            }
            // An absent setting gives an empty address rather than an exception here.
            string to = DictUtil.GetValueWithDefault("supportemail", "");
            string user = WellaNoSystem.Instance.username ?? Program.CurrentUserName;
            string subject = "Comments on " + Application.ProductName + " " + Program.GetVersion() + " -- " + user;
            // For 4 stars the body reads "Rating: 4 of 5", a blank line, the trimmed comment, a
            // blank line, then the OS version.
            string body = "Rating: " + stars + " of 5" + Environment.NewLine + Environment.NewLine + tbComment.Text.Trim()
                + Environment.NewLine + Environment.NewLine + "System version: " + Environment.OSVersion.Version;
            // Send stays disabled until the callback re-enables it, so a second click cannot start
            // another send meanwhile.
            btnSend.Enabled = false;
            ShowMessage(AppResource.Progressing);
            APIUtil.Instance.ThreadAPISendEmail(to, subject, body, result =>
            {
                mUISync.Execute(() =>
                {
                    HideMessage();
                    btnSend.Enabled = true;
                    if (!result.Result)
                    {
                        // A failure without a description falls back to the generic ResponseFailed
                        // text.
                        MessageBoxGalriTra.Show(this, string.IsNullOrEmpty(result.Description) ? AppResource.ResponseFailed : result.Description);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                    // The follow-up dialogs use Owner because this form is already closed; stars
                    // was captured before sending, so 4 or 5 opens the review and 1 to 3 the
                    // thanks.
                    if (stars >= 4)
                    {
                        using (var review = new FormWriteComments())
                        {
                            review.ShowDialog(Owner);
                        }
                    }
                    else
                    {
                        MessageBoxGalriTra.Show(Owner, "Thank you for your comments. We will keep improving the program.");
                    }
                });
            });
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
