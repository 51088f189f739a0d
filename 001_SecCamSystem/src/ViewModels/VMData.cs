namespace SecCamSystem.ViewModels
{
    /// <summary>Values behind the camera settings' choice lists.</summary>
    public static class VMData
    {
        /// <summary>Frame sizes of the recording profiles, by profile index.</summary>
        private static readonly int[,] VideoSizes = { { 320, 240 }, { 640, 480 }, { 1280, 720 }, { 1920, 1080 } };

        /// <summary>
        /// The frame size of a recording profile; an unknown profile gives the smallest size.
        /// </summary>
        public static void GetVideoSize(int profile, out int width, out int height)
        {
            if (profile < 0 || profile >= VideoSizes.GetLength(0))
            {
                profile = 0;
            }
            width = VideoSizes[profile, 0];
            height = VideoSizes[profile, 1];
        }
    }
}
