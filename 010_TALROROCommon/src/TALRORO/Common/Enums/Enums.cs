namespace TALRORO.Common.Enums
{
    /// <summary>Camera layout of the main window (stored as int in configuration.LayoutMode; 6 = user defined rows x columns).</summary>
    public enum EnumLayout
    {
        Small = 0,
        Large = 1,
        VeryLarge = 2,
        Largest = 3,
        AutoSize = 4,
        Optimised = 5,
        UserDefined = 6,
        K_4_3 = 7,
        S_4_3 = 8,
        M_4_3 = 9,
        Fit = 10,
        Cust = 11,
        LayoutCustomCam = 12
    }

    /// <summary>The cache folders of the media directory.</summary>
    public enum EnumFolderType
    {
        LocalCache = 0,
        Video = 1,
        Image = 2,
        CloudRecording = 3,
        CachePendingCloudRecording = 4
    }

    public enum EnumPasswordType
    {
        SelneTorPassword = 0,
        LogonPassword = 1,
        TeamPassword = 2
    }

    /// <summary>Kind of video source; also the camera's settings.sourceindex (3 = webcam, 4 = screen).</summary>
    public enum EnumVideoSourceType
    {
        UnKNown = -1,
        IPCAMERA = 1,
        IP = 2,
        Screen = 4,
        ONVIF = 9
    }

    public enum EnumCameraType
    {
        Camera = 0
    }

    public enum EnumOperations
    {
        Set = 0
    }

    /// <summary>Where the mouse is over a resizable window: an edge, a corner or NONE (inside).</summary>
    public enum MousePos
    {
        NONE = 0,
        TOP_LEFT,
        TOP_MIDDLE,
        TOP_RIGHT,
        LEFT_MIDDLE,
        RIGHT_MIDDLE,
        BOTTOM_LEFT,
        BOTTOM_MIDDLE,
        BOTTOM_RIGHT
    }
}
