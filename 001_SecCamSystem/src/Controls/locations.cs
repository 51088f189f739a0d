/*
 * Wraps one ScreenAPI.CURSORINFO value in a read-write property backed by a private field.
 */
using Video.DirectShow.VideoStream.ScreenCapture;

namespace SecCamSystem.Controls
{
    public class locations
    {


        private ScreenAPI.CURSORINFO _pci;

        public ScreenAPI.CURSORINFO pci
        {
            get { return _pci; }
            set { _pci = value; }
        }

    }
}
