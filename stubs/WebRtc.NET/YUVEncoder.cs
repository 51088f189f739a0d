// Stand-in for the native WebRTC wrapper's colour converter (WebRtc.NET, not served on NuGet):
// I420 <-> packed 24-bit RGB (Format24bppRgb byte order B,G,R, rows of width*3 bytes), BT.601.
namespace WebRtc.NET
{
    public unsafe class YUVEncoder
    {
        /// <summary>Bytes of one I420 frame: the Y plane, then U and V at half width and height.</summary>
        public static int I420Size(uint w, uint h)
        {
            return (int)(w * h + 2 * ((w + 1) / 2) * ((h + 1) / 2));
        }

        /// <summary>Decodes the I420 frame yuv (w x h) into rgb.</summary>
        public void EncodeI420toRGB24(byte* yuv, uint w, uint h, byte* rgb)
        {
            uint cw = (w + 1) / 2;
            byte* up = yuv + w * h;
            byte* vp = up + cw * ((h + 1) / 2);
            for (uint y = 0; y < h; y++)
            {
                byte* row = rgb + y * w * 3;
                for (uint x = 0; x < w; x++)
                {
                    uint ci = (y / 2) * cw + x / 2;
                    int c = yuv[y * w + x] - 16, d = up[ci] - 128, e = vp[ci] - 128;
                    row[x * 3] = Clip((298 * c + 516 * d + 128) >> 8);
                    row[x * 3 + 1] = Clip((298 * c - 100 * d - 208 * e + 128) >> 8);
                    row[x * 3 + 2] = Clip((298 * c + 409 * e + 128) >> 8);
                }
            }
        }

        /// <summary>Encodes rgb (w x h) into the I420 buffer yuv; chroma is the mean of each 2x2 block.</summary>
        public void EncodeRGB24to420(byte* yuv, uint w, uint h, byte* rgb)
        {
            uint cw = (w + 1) / 2, ch = (h + 1) / 2;
            byte* up = yuv + w * h;
            byte* vp = up + cw * ch;
            for (uint y = 0; y < h; y++)
            {
                byte* row = rgb + y * w * 3;
                for (uint x = 0; x < w; x++)
                {
                    int b = row[x * 3], g = row[x * 3 + 1], r = row[x * 3 + 2];
                    yuv[y * w + x] = Clip(((66 * r + 129 * g + 25 * b + 128) >> 8) + 16);
                }
            }
            for (uint cy = 0; cy < ch; cy++)
            {
                for (uint cx = 0; cx < cw; cx++)
                {
                    int r = 0, g = 0, b = 0, n = 0;
                    for (uint y = cy * 2; y < cy * 2 + 2 && y < h; y++)
                    {
                        for (uint x = cx * 2; x < cx * 2 + 2 && x < w; x++)
                        {
                            byte* p = rgb + (y * w + x) * 3;
                            b += p[0]; g += p[1]; r += p[2]; n++;
                        }
                    }
                    r /= n; g /= n; b /= n;
                    up[cy * cw + cx] = Clip(((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128);
                    vp[cy * cw + cx] = Clip(((112 * r - 94 * g - 18 * b + 128) >> 8) + 128);
                }
            }
        }

        private static byte Clip(int v)
        {
            return (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
        }
    }
}
