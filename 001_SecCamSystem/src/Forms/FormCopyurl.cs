namespace SecCamSystem.Forms
{
    /// <summary>The addresses of a camera whose publishing was edited, to copy.</summary>
    public class FormCopyurl : FormCopy
    {
        public FormCopyurl(Editpublishedcamera edited)
            : base("Camera publishing updated", edited.url, edited.shareurl, edited.embeddedhtml)
        {
        }
    }
}
