using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TALRORO.Common.Util
{
    /// <summary>The real (not DPI-scaled) resolution of a display, by its device name (user32
    /// EnumDisplaySettings; where that is missing, as under Mono, the screen bounds).</summary>
    public static class Screeninfo
    {
        /// <summary>
        /// -1 asks for the mode now in use rather than one stored in the registry.
        /// </summary>
        private const int ENUM_CURRENT_SETTINGS = -1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        public static int getscreenwidth(string deviceName)
        {
            DEVMODE dm;
            // The fallback gives Screen.Bounds, which in a process that is not DPI-aware can be
            // scaled and so differ from the real pixel count.
            return Read(deviceName, out dm) ? dm.dmPelsWidth : Bounds(deviceName).Width;
        }

        public static int getscreenheight(string deviceName)
        {
            DEVMODE dm;
            return Read(deviceName, out dm) ? dm.dmPelsHeight : Bounds(deviceName).Height;
        }

        private static bool Read(string deviceName, out DEVMODE dm)
        {
            dm = new DEVMODE();
            // EnumDisplaySettings reads dmSize to learn which DEVMODE layout it was given. It must
            // be the marshalled size of this ANSI struct.
            dm.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            try
            {
                // A null device name asks user32 for the display of the calling thread.
                return EnumDisplaySettings(deviceName, ENUM_CURRENT_SETTINGS, ref dm);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return false;
            }
        }

        private static System.Drawing.Rectangle Bounds(string deviceName)
        {
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.DeviceName == deviceName)
                    return s.Bounds;
            }
            // An unknown device name gives the primary screen's bounds, not an error.
            return Screen.PrimaryScreen.Bounds;
        }
    }
}
