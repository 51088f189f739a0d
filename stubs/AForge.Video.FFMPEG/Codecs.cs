// Stand-in for the program's AForge.Video.FFMPEG (not served on NuGet): the codec choices its
// writer takes. The stand-in's file format stores JPEG pictures and 16-bit PCM audio whatever is chosen.
namespace AForge.Video.FFMPEG
{
    public enum VideoCodec
    {
        Default,
        H264
    }

    public enum AudioCodec
    {
        Default,
        None,
        AAC
    }
}
