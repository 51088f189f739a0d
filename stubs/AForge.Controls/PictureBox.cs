// Stand-in for AForge.Controls.PictureBox (not served on NuGet): the base of the program's video
// tiles, which use only WinForms PictureBox members; so it is a plain WinForms PictureBox.
namespace AForge.Controls
{
    public class PictureBox : System.Windows.Forms.PictureBox
    {
    }
}
