using System.Windows.Forms;

namespace TALRORO.Common
{
    /// <summary>Base of the program's WinForms user controls: painted double-buffered.</summary>
    public class MyUserControl : UserControl
    {
        public MyUserControl()
        {
            this.DoubleBuffered = true;
        }
    }
}
