// Stand-in for the program's AForge.Video.FFMPEG (not served on NuGet): the layout of the
// stand-in's own recording files, shared by VideoFileWriter and VideoFileReader.
//   header: "LTVF", int version, int width, int height, int sampleRate, int channels, int bitsPerSample
//   then records until the end: byte kind (1 video, 2 audio), long time (ticks from the start),
//   int length, then length bytes (a JPEG picture, or 16-bit PCM samples).
// A recording cut short (program killed) stays readable up to its last whole record.
namespace AForge.Video.FFMPEG
{
    internal static class RecordingFormat
    {
        public const string Magic = "LTVF";
        public const int Version = 1;
        public const byte VideoRecord = 1;
        public const byte AudioRecord = 2;
        public const int AudioBitsPerSample = 16;
    }
}
