namespace SecCamSystem.Forms
{
    /// <summary>
    /// Asks for the SelneTor account password where quitting is protected by it: to turn that
    /// protection off in the settings, or to quit while it is on. OK only with the right password
    /// (the same check as FormSecurePassword).
    /// </summary>
    public class FormQuitSecurePassword : FormSecurePassword
    {
        public FormQuitSecurePassword()
        {
            this.Text = "Password to quit";
        }
    }
}
