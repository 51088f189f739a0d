/*
 * Wraps one video source and an optional audio source, and turns each raw frame into an annotated
 * frame for subscribers. VideoNewFrame does the per-frame work under _sync: it rotates or flips
 * the bitmap, lays Mask over it, runs throttled motion checks, applies digital zoom through
 * ViewRectangle and draws the timestamp, watermark and cursor overlays. It then sends clones to
 * WebRTC viewers and to NewFrame, and keeps a rolling frame rate that it uses to drop surplus
 * frames. The frame handler sets _width and _height, and SetMotionZones and ViewRectangle depend
 * on them, so motion zones can only be computed after the first frame. Start resets the pacing
 * state before starting the source; Stop stops the sources and clears both references.
 */
using Accord.Vision.Motion;
using AForge;
using AForge.Audio;
using AForge.Controls;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AForge.Vision.Motion;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.AppCode;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows;
using Video.DirectShow;
using Video.DirectShow.Internals;
using Point = System.Drawing.Point;
using Image = System.Drawing.Image;
using TALRORO.Common;
using System.Xml.Serialization;
using System.Windows.Forms;
using Video.DirectShow.VideoStream.ScreenCapture;
using System.Runtime.InteropServices;
using NAudio.CoreAudioApi;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// Disposal follows the base class's IsDisposed/Dispose(bool) pattern, and Dispose stops the
    /// sources before releasing Mask.
    /// </summary>
    public class Camera : ClassBase
    {
        /// <summary>
        /// Built in the constructor from a two-frame-difference detector with no processing object.
        /// Its ProcessFrame result is what checkMotion compares with the alarm threshold; the
        /// AForge _motionDetector field only gates checking through MotionDetectedEnabled and
        /// receives zones.
        /// </summary>
        Accord.Vision.Motion.MotionDetector _newMotionDetector;

        public IAudioSource AudioSource;               // audio source object - USB source or shared network source

        /// <summary>
        /// Supplies every setting the frame handler reads through Camobject, plus CaptureFramerate.
        /// While it is null, incoming frames are disposed and dropped.
        /// </summary>
        public CameraWindow CameraControl;

        /// <summary>
        /// Written by checkMotion and, for screen sources, by cursor movement. checkMotion resets
        /// it to false only inside its time-gated block, so after a detection it stays true for at
        /// least five seconds.
        /// </summary>
        public bool MotionDetected;//判断是否有移动物体

        /// <summary>
        /// Pixel rectangles converted from percentage zones by SetMotionZones and copied to both
        /// detectors. It is null until zones are computed or after ClearMotionZones.
        /// </summary>
        public Rectangle[] MotionZoneRectangles;//移动区域
    
        /// <summary>
        /// Volatile because Stop sets it and VideoNewFrame reads it before taking _sync. Once it is
        /// true, frames are discarded right away.
        /// </summary>
        private volatile bool _requestedToStop = false;
        private AForge.Vision.Motion.MotionDetector _motionDetector;

        /// <summary>
        /// Stays true until a frame has been handed to NewFrame; Start sets it back to true.
        /// </summary>
        public volatile bool LastFrameNull = true;

        /// <summary>
        /// Motion level returned by the Accord detector on the last check that actually ran.
        /// </summary>
        private double _nowalarmLevel = 0;

        /// <summary>
        /// Threshold that NowAlarmLevel must reach for checkMotion to report motion.
        /// </summary>
        private double _alarmLevel = 1d;


        /// <summary>
        /// Stays -1 until the first frame is processed; SetMotionZones uses the -1 in _width to
        /// refuse converting zones before the frame size is known.
        /// </summary>
        private int _height = -1;

        public ISafeFrameVideoSource VideoSource;

        /// <summary>
        /// Serialises Start, Stop, Abort, changeViewStatus and the body of frame processing, so a
        /// source cannot be stopped or swapped in the middle of a frame.
        /// </summary>
        private readonly object _sync = new object();

        /// <summary>
        /// checkMotion waits five seconds after this time before it checks again. MinValue means no
        /// detection yet, so the first check is not delayed.
        /// </summary>
        private DateTime _lastmotiondetectedtime = DateTime.MinValue;

        /// <summary>
        /// Time of the last frame delivered to NewFrame. Dropped frames do not update it, so the
        /// next measured interval also spans the dropped frame.
        /// </summary>
        private DateTime _lastframeProcessed = DateTime.Now;

        /// <summary>
        /// Throttles WebRTC pushes to MainForm's maxRTCFps.
        /// </summary>
        private DateTime _lastRTCframeProcessed = DateTime.Now;

        /// <summary>
        /// Refreshed for every frame that reaches the try block, including frames that are
        /// discarded afterwards.
        /// </summary>
        public DateTime LastFrameTime = DateTime.Now;

        //检测移动频率
        public int motionDetectDelay = 100;

        // 检查移动频率
        public DateTime _lastCheckMotiontime = DateTime.MinValue;

        // 节拍器
        private DateTime nextframeTime = DateTime.Now;

        // 节拍器
        public Pacemaker pacemaker;

        /// <summary>
        /// Countdown in frames for the click-ring animation on screen sources; it is reloaded with
        /// (int)Framerate.
        /// </summary>
        public int showcount = 0;

        /// <summary>
        /// Increments on each detection, but every checkMotion call resets it to zero before
        /// returning.
        /// </summary>
        private int detectedTimes = 0;

        
        /// <summary>
        /// Recent instantaneous input rates in frames per second. A sample is added first and the
        /// oldest removed when ten are held, so at most nine remain. Start recreates it.
        /// </summary>
        private Queue<double> _framerates;


        //Framerate
        public double Framerate;

        //实际framerate
        public double RealFramerate;

        /// <summary>
        /// Stays -1 until the first frame is processed, and is set after rotation, so it matches
        /// the displayed orientation.
        /// </summary>
        private int _width = -1;

        /// <summary>
        /// Last cursor position seen for a screen source; (0,0) counts as not yet recorded.
        /// </summary>
        private System.Drawing.Point mouse = new System.Drawing.Point(0, 0);


        /// <summary>
        /// 创建摄像头源对象
        /// </summary>
        /// <param name="source"></param>
        public Camera(ISafeFrameVideoSource source, IAudioSource audioSource)
        {

            // Difference detector that feeds _newMotionDetector; zones are applied to that wrapper
            // later.
            Accord.Vision.Motion.IMotionDetector detector = new Accord.Vision.Motion.TwoFramesDifferenceDetector();


            // No motion post-processing object is supplied, so only the motion level from
            // ProcessFrame is used.
            Accord.Vision.Motion.IMotionProcessing processing = null;

            _newMotionDetector = new Accord.Vision.Motion.MotionDetector(detector, processing);

            
            VideoSource = source;
            AudioSource = audioSource;
            _motionDetector = null;

            // The handler must be attached before the source starts, or early frames would be
            // missed.
            VideoSource.NewFrame += VideoNewFrame;
            

        }


        /// <summary>
        /// Stop sets VideoSource to null, so a new source has to be given here before Start can run
        /// video again. The handler is attached to whichever source is passed in.
        /// </summary>
        public void setSource(ISafeFrameVideoSource source, IAudioSource audioSource)
        {
            VideoSource = source;
            AudioSource = audioSource;
            VideoSource.NewFrame += VideoNewFrame;
            

        }


        /// <summary>
        /// Any exception from Stop or Mask.Dispose is swallowed, so base.Dispose still runs. A
        /// second call returns at once through IsDisposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            if (disposing)
            {
                try
                {
                    // dispose managed resources

                    Stop();
                    
                    if (Mask != null)
                    {
                        Mask.Dispose();
                        Mask = null;
                    }
                }
                catch
                {
                }
            }

            // dispose unmanaged resources

            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting this to a recent time also pushes back the next motion check by five seconds,
        /// because checkMotion gates on it.
        /// </summary>
        public DateTime LastMotionDetectedTime
        {
            get { return _lastmotiondetectedtime; }
            set { _lastmotiondetectedtime = value; }
        }

        /// <summary>
        /// Digital zoom factor. The ZFactor setter keeps it between 1 (no zoom) and 21.
        /// </summary>
        private float zFactor = 1f;

        /// <summary>
        /// Centre of the zoom region in frame pixels. Reading ViewRectangle rewrites it to the
        /// clamped centre.
        /// </summary>
        public Point ZPoint = Point.Empty;

        public event MyPropertyChangedEventHanlder<float> ZFactorChanged;

        /// <summary>
        /// Out-of-range values are clamped before comparison: 30 is stored as 21 and 0.5 as 1.
        /// ZFactorChanged is raised only when the stored value really changes, so setting 21 twice
        /// raises it once.
        /// </summary>
        public float ZFactor
        {
            get { return zFactor; }
            set
            {
                if (value < 1f)
                {
                    value = 1f;
                }
                else if (value > 21)
                {
                    value = 21;
                }

                if (zFactor != value)
                {
                    var old = zFactor;
                    zFactor = value;

                    if (ZFactorChanged != null)
                    {
                        ZFactorChanged(this, new MyPropertyChangedEventArgs<float> { OldValue = old, NewValue = value });
                    }
                }

            }
        }

        /// <summary>
        /// Crop region of size Width/ZFactor by Height/ZFactor centred on ZPoint, shifted back
        /// inside the frame. Here bottom holds the right x edge and right holds the lower y edge.
        /// Example: a 640x480 frame, ZFactor 2 and ZPoint (50,50) give left -110, top -70, bottom
        /// 210, right 170. The shifts turn these into (0,0,320,240), and ZPoint becomes (160,120).
        /// Reading this property therefore changes ZPoint.
        /// </summary>
        internal Rectangle ViewRectangle
        {
            get
            {

                // Convert.ToInt32 rounds the scaled size to the nearest integer; the half-size
                // used below is then truncated by integer division.
                var width = Convert.ToInt32((Width / ZFactor));
                var height = Convert.ToInt32((Height / ZFactor));

                //根据公式计算出裁剪区

                var left = ZPoint.X - width / 2;
                var top = ZPoint.Y - height / 2;
                var bottom = ZPoint.X + width / 2;
                var right = ZPoint.Y + height / 2;

                // When the box leaves the left edge, it is moved right by the overflow so its
                // width is kept, not cut.
                if (left < 0)
                {
                    bottom += 0 - left;
                    left = 0;
                }

                // Same idea on the right side: the box is moved left by the amount it passes
                // Width.
                if (bottom > Width)
                {
                    left -= bottom - Width;
                    bottom = Width;
                }

                // Vertical counterpart of the left-edge shift, using top and the lower edge held
                // in right.
                if (top < 0)
                {
                    right += 0 - top;
                    top = 0;
                }

                // Moves the box up when its lower edge passes Height.
                if (right > Height)
                {
                    top -= right - Height;
                    right = Height;
                }

                // The clamped centre is written back, so later pans start from a position that is
                // already valid.
                ZPoint.X = left + (bottom - left) / 2;
                ZPoint.Y = top + (right - top) / 2;
                return new Rectangle(left, top, bottom - left, right - top);
            }
        }

        /// <summary>
        /// 联通
        /// </summary>
        public bool IsConnected { get; set; }


        public bool SupportTCP { get; set; }


        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get { return _width; }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Threshold for NowAlarmLevel; the default is 1.
        /// </summary>
        public double AlarmLevel
        {
            get { return _alarmLevel; }
            set { _alarmLevel = value; }
        }

        public double NowAlarmLevel
        {
            get { return _nowalarmLevel; }
            set { _nowalarmLevel = value; }
        }

        /// <summary>
        /// Assigning a detector copies the current zones to it, and to the Accord detector only
        /// when zones exist. MotionDetectedEnabled requires this field to be non-null, so assigning
        /// null turns off motion checks even though the Accord detector does the processing.
        /// </summary>
        public AForge.Vision.Motion.MotionDetector MotionDetector
        {
            get { return _motionDetector; }
            set { _motionDetector = value;
            if (value != null)
            {
                _motionDetector.MotionZones = MotionZoneRectangles;
                if (MotionZoneRectangles != null)
                {
                    _newMotionDetector.MotionZones = MotionZoneRectangles;
                }
            }
            }
        }

        /// <summary>
        /// Zones come in as percentages of the frame. Null or empty input clears the zones and
        /// returns true. Before the first frame it returns false, and checkMotion keeps
        /// NeedMotionZones set so the call is retried. Example: on 640x480, a zone with left 10,
        /// top 20, width 50 and height 25 becomes (64,96,320,120).
        /// </summary>
        public bool SetMotionZones(objectsCameraDetectorZone[] zones)
        {
            if (zones == null || zones.Length == 0)
            {
                ClearMotionZones();

                return true;
            }

            if (_width > -1)
            {
                // Pixels per percent, for example 6.4 for a width of 640.
                var wmulti = Convert.ToDouble(_width) / Convert.ToDouble(100);
                var hmulti = Convert.ToDouble(_height) / Convert.ToDouble(100);

                MotionZoneRectangles = zones.Select(r => new Rectangle(Convert.ToInt32(r.left * wmulti), Convert.ToInt32(r.top * hmulti), Convert.ToInt32(r.width * wmulti), Convert.ToInt32(r.height * hmulti))).ToArray();
                if (_motionDetector != null)
                {
                    _motionDetector.MotionZones = MotionZoneRectangles;
                }
                if (_newMotionDetector != null)
                {
                    _newMotionDetector.MotionZones = MotionZoneRectangles;
                }
                return true;
            }
            return false;
        }



        /// <summary>
        /// Sets the zones back to null on both detectors.
        /// </summary>
        public void ClearMotionZones()
        {
            MotionZoneRectangles = null;

            if (_motionDetector != null)
            {
                _motionDetector.MotionZones = null;
            }
            if (_newMotionDetector != null)
            {
                _newMotionDetector.MotionZones = null;
            }
        }

        /// <summary>
        /// Raised once per delivered frame with a single clone, which every handler of that raise
        /// shares. The original frame is disposed when VideoNewFrame ends.
        /// </summary>
        public event Action<SafeBitmap> NewFrame;

        public event Action<SafeBitmap> NewRtspFrame;

        /// <summary>
        /// Raised once per matching remote viewer, each time with its own clone, plus a key built
        /// from remoteViewerID and the camera id, and the owning window.
        /// </summary>
        public event Action<SafeBitmap, string, CameraWindow> NewWebRTCFrame;

        /// <summary>
        /// Raised from checkMotion each time a check reports motion.
        /// </summary>
        public event EventHandler MotionDetectedAlarm;



        /// <summary>
        /// Resets connection flags and the pacemaker, then, under _sync, clears the stop request,
        /// restarts the rate queue and timing, and starts the source. A failure is logged, not
        /// thrown, so IsConnected stays false until a frame arrives.
        /// </summary>
        public void Start()
        {
            IsConnected = false;

            LastFrameNull = true;

            if (pacemaker == null)
            {
                pacemaker = new Pacemaker();
            }
            else
            {
                pacemaker.Reset();
            }

            if (VideoSource != null)
            {
                lock (_sync)
                {
                    try
                    {
                        _requestedToStop = false;
                        _framerates = new Queue<double>();
                        _lastframeProcessed = DateTime.Now;
                        nextframeTime = DateTime.Now;
                        VideoSource.Start();
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }
                }
            }

        }

        /// <summary>
        /// Passes the view state to the source under _sync, so it cannot interleave with frame
        /// processing; errors are only logged.
        /// </summary>
        public void changeViewStatus(bool isconnect)
        {
            if (VideoSource != null)
            {
                lock (_sync)
                {
                    try
                    {
                        VideoSource.ChangeViewStatus(isconnect);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// _requestedToStop is set before the source is stopped, so frames still arriving are
        /// discarded. Both references are cleared afterwards, so restarting needs setSource. The
        /// pacemaker is reset even when stopping throws.
        /// </summary>
        public void Stop()
        {
            lock (_sync)
            {
                try
                {
                    if (VideoSource != null)
                    {
                        _requestedToStop = true;
                        VideoSource.Stop();
                        VideoSource = null;
                    }

                    if (AudioSource != null)
                    {
                        AudioSource.Stop();
                        AudioSource = null;

                    }
                }

                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                finally
                {
                    if (pacemaker != null)
                    {
                        pacemaker.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the sources but keeps both references and leaves _requestedToStop unchanged, so
        /// Start can restart the same source objects.
        /// </summary>
        public void Abort()
        {
            lock (_sync)
            {
                try
                {
                    if (VideoSource != null)
                    {
                        VideoSource.Stop();                   
                    }

                    if (AudioSource != null)
                    {

                        AudioSource.Stop();
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        #region 检测先关参数 

        /// <summary>
        /// Keeps the stored configuration in line with the real frame size. If the frame area is
        /// smaller than the configured area, the recording size takes the frame size; the other
        /// recording side is then recomputed from the frame's aspect ratio and bumped to an even
        /// number. Example: settings 1920x1080 and a 1280x720 frame give a recording size of
        /// 1280x720, then settings become 1280x720 and the camera list is refreshed.
        /// </summary>
        private void checkResolution(int width,int heigth)
        {
            if (width != CameraControl.Camobject.settings.width || heigth != CameraControl.Camobject.settings.height)
            {
                if (width * heigth < CameraControl.Camobject.settings.width * CameraControl.Camobject.settings.height)
                {
                    CameraControl.Camobject.recorder.recordWidth = width;
                    CameraControl.Camobject.recorder.recordHeight = heigth;
                }

                if (width >= heigth)
                {
                    var hei = CameraControl.Camobject.recorder.recordHeight;
                    // A recording height of zero is kept as zero; only a positive height is
                    // recomputed from the width and the aspect ratio.
                    if (hei > 0)
                    {
                        float multi = width * 1f / heigth;
                        // ToString("0") rounds the result, so 1280 / 1.7778 gives 720.
                        hei = StringUtil.StrToInt((CameraControl.Camobject.recorder.recordWidth / multi).ToString("0"), 0);
                    }
                    CameraControl.Camobject.recorder.recordHeight = hei;
                }
                else
                {
                    var wid = CameraControl.Camobject.recorder.recordWidth;
                    if (wid > 0)
                    {
                        float multi = heigth * 1f / width;
                        wid = StringUtil.StrToInt((CameraControl.Camobject.recorder.recordHeight / multi).ToString("0"), 0);
                    }
                    CameraControl.Camobject.recorder.recordWidth = wid;
                }

                // Odd recording sizes are raised by one, for example 719 becomes 720.
                if (CameraControl.Camobject.recorder.recordWidth % 2 == 1)
                {
                    CameraControl.Camobject.recorder.recordWidth++;
                }

                if (CameraControl.Camobject.recorder.recordHeight % 2 == 1)
                {
                    CameraControl.Camobject.recorder.recordHeight++;
                }

                CameraControl.Camobject.settings.width = width;
                CameraControl.Camobject.settings.height = heigth;

                CameraControl.Camobject.detector.imagewidthField = width;
                CameraControl.Camobject.detector.imageheightField = heigth;
                MainForm.CurrentMainForm.UpdateCamList("0");
            }
            // After the first block this only fires when the settings already matched but the
            // detector's stored size did not.
            if (width != CameraControl.Camobject.detector.imagewidthField || heigth != CameraControl.Camobject.detector.imageheightField)
            {
                CameraControl.Camobject.detector.imagewidthField = width;
                CameraControl.Camobject.detector.imageheightField = heigth;

                MainForm.CurrentMainForm.UpdateCamList("0");
            }
        }



        #endregion

        /// <summary>
        /// Disposes every frame it receives in its finally block, so subscribers only ever get
        /// clones. Frames are dropped when CameraControl is null, after Stop, without NewFrame
        /// subscribers, when drawing throws, or when the measured rate runs too far above
        /// CaptureFramerate.
        /// </summary>
        private void VideoNewFrame(object sender, NewSafeFrameEventArgs e)
        {
            if (e != null && e.Frame != null)
            {
                // Reported to the pacemaker only for non-null frames, and before any filtering.
                pacemaker.Diagnosis();
            }
            DateTime time = DateTime.Now;
            // Without CameraControl no settings can be read, so the frame is released and ignored.
            if (CameraControl == null)
            {
                if (e != null && e.Frame != null)
                {
                    e.Frame.Dispose();
                }
                return;
            }

            //预先计算视频采集帧率
            var captureFramerate = CameraControl.CaptureFramerate;

            // Copies the source's TCP flag once; after the setting becomes true it is not read
            // again.
            if (!CameraControl.Camobject.supportTCP && VideoSource != null)
            {
                CameraControl.Camobject.supportTCP = VideoSource.tcpConnect;
            }

            try
            {
                LastFrameTime = DateTime.Now;

                // Early exit before the lock keeps stopped or unwatched cameras from doing any
                // drawing work.
                if (_requestedToStop || NewFrame == null)
                {
                    e.Frame.Dispose();
                    return;
                }

                var CPUinfo = "";


                // The whole edit-and-deliver sequence runs under _sync, so Stop waits for the
                // current frame to finish.
                lock (_sync)
                {
                    DateTime dt = DateTime.Now;

                    try
                    {
                        // White text brush, and a black background brush at alpha 128, for the
                        // timestamp and watermark banner.
                        SolidBrush tsBrush = new SolidBrush(System.Drawing.Color.White);
                        SolidBrush sbTs = new SolidBrush(System.Drawing.Color.FromArgb(128, 0, 0, 0));
                        Bitmap bmOrig = null;
                        Graphics gCam = null;
                        // Set when editing throws; the frame is then disposed and nothing is
                        // forwarded.
                        bool ex = false;

                        try
                        {
                            if (e.Frame != null)
                            {
                                e.Frame.LockandExecute(() =>
                                {
                                    bmOrig = e.Frame.Bitmap;

                                    // Called before rotation, so the stored settings keep the
                                    // source's own orientation, while _width and _height below
                                    // follow the rotated image.
                                    checkResolution(bmOrig.Width, bmOrig.Height);

                                    //对源图做旋转，上下翻转，左右翻转处理
                                    if (CameraControl.Camobject.rotate90)
                                    {
                                        bmOrig.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                    }
                                    if (CameraControl.Camobject.flipx)
                                    {
                                        bmOrig.RotateFlip(RotateFlipType.RotateNoneFlipX);
                                    }
                                    if (CameraControl.Camobject.flipy)
                                    {
                                        // Rotating 180 degrees and then flipping on X gives a
                                        // vertical flip.
                                        bmOrig.RotateFlip(RotateFlipType.Rotate180FlipX);
                                    }

                                    // Zones and zoom use these rotated dimensions.
                                    _width = bmOrig.Width;
                                    _height = bmOrig.Height;

                                    //加入遮罩效果

                                    if (Mask != null)
                                    {
                                        // The mask is stretched over the whole frame.
                                        gCam = Graphics.FromImage(bmOrig);
                                        gCam.DrawImage(Mask, 0, 0, _width, _height);

                                    }

                                    
                                    //移动监测逻辑
                                    {

                                        // Motion checking is skipped, and MotionDetected forced to
                                        // false, for audio-only detection, recording without
                                        // motion, or when recording is off.
                                        if ((CameraControl.Camobject.detector.Audio && !CameraControl.Camobject.detector.Motion)
                                            || CameraControl.Camobject.detector.recordwithoutmotion || !CameraControl.Camobject.settings.IsOpenRecord)
                                        {
                                            MotionDetected = false;

                                        }
                                        else
                                        {

                                            checkMotion(bmOrig);
                                        }
                                    }

                                    //进行局部变化的逻辑

                                    {
                                        // Zoom crops ViewRectangle, scales it back to full size
                                        // with nearest-neighbour and draws it over the frame. With
                                        // ZFactor 2 on 640x480, a 320x240 region is doubled.
                                        if (ZFactor > 1)
                                        {

                                            ResizeNearestNeighbor resizeNN = new ResizeNearestNeighbor(bmOrig.Width, bmOrig.Height);
                                            Crop crop = new Crop(ViewRectangle);
                                            using (Bitmap bmCrop = crop.Apply(bmOrig))
                                            using (Bitmap bmZoom = resizeNN.Apply(bmCrop))
                                            using (Graphics gZoom = Graphics.FromImage(bmOrig))
                                            {
                                                gZoom.DrawImage(bmZoom, 0, 0, bmOrig.Width, bmOrig.Height);
                                            }
                                        }
                                    }


                                    //水印与指纹逻辑
                                    // 加备案信息
                                    {
                                        // Timestamp, watermark and every screen-source overlay are
                                        // drawn only when this setting is on.
                                        if (CameraControl.Camobject.settings.VSSFingerPrint)
                                        {
                                            {
                                                gCam = Graphics.FromImage(bmOrig);
                                                
                                                gCam.CompositingMode = CompositingMode.SourceOver;
                                                gCam.CompositingQuality = CompositingQuality.HighQuality;
                                                gCam.PixelOffsetMode = PixelOffsetMode.Half;
                                                gCam.SmoothingMode = SmoothingMode.HighSpeed;
                                                gCam.InterpolationMode = InterpolationMode.Default;


                                                dt = DateTime.Now;


                                                var org_rtcp = format();
                                                if (!string.IsNullOrEmpty(org_rtcp))
                                                {
                                                    // Font size grows with width: 640 gives 10, 1920
                                                    // gives 30 and is capped at 18, and 320 gives 5,
                                                    // which is raised to 8.
                                                    var fontsize = (5 * _width / 320);
                                                    if (fontsize > 18)
                                                    {
                                                        fontsize = 18;
                                                    }
                                                    if (fontsize < 10)
                                                    {
                                                        fontsize = 8;
                                                    }
                                                    var font = new Font("Tahoma", fontsize, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 134);



                                                    // The text is centred horizontally 2 px from the
                                                    // top, on a background box padded by 2 px. For a
                                                    // 640-wide frame and 200-px-wide text, x is 222 and
                                                    // the box starts at 220 with a width of 204.
                                                    var rsz = gCam.MeasureString(org_rtcp, font).ToSize();

                                                    var rsp = new System.Drawing.Point((bmOrig.Width - rsz.Width + 4) / 2, 2);

                                                    int tx = (bmOrig.Width - rsz.Width + 4) / 2;
                                                    Rectangle rtXt = new Rectangle(tx - 2, rsp.Y - 2, rsz.Width + 4, rsz.Height + 4);
                                                    gCam.FillRectangle(sbTs, rtXt);
                                                    gCam.DrawString(org_rtcp, font, tsBrush, rsp);
                                                }

                                                // 光标检测动作

                                                if (CameraControl.Camobject.screen)
                                                {
                                                                                                          
                                                    // GetCursorInfo needs cbSize set to the structure
                                                    // size before the call.
                                                    ScreenAPI.CURSORINFO pci;
                                                    pci.cbSize = Marshal.SizeOf(typeof(ScreenAPI.CURSORINFO));

                                                    var screens = Screen.AllScreens;
                                                    // For screen sources the source string holds the
                                                    // screen index. A value that does not parse throws,
                                                    // and the catch below drops the frame.
                                                    var theScreen = screens[System.Int32.Parse(CameraControl.Camobject.settings.videosourcestring)];

                                                    if (Video.DirectShow.VideoStream.ScreenCapture.ScreenAPI.GetCursorInfo(out pci))
                                                    {
                                                        // The cursor position is in desktop coordinates, so
                                                        // the screen's origin is subtracted to place it on
                                                        // this screen's image. The device context is
                                                        // released right away so gCam can be used again.
                                                        Video.DirectShow.VideoStream.ScreenCapture.ScreenAPI.DrawIcon(gCam.GetHdc(), pci.ptScreenPos.x - theScreen.Bounds.X, pci.ptScreenPos.y - theScreen.Bounds.Y, pci.hCursor);
                                                        gCam.ReleaseHdc();
                                                    }

                                                    // Only the horizontal position is tested against the
                                                    // captured screen, including its right edge.
                                                    if (Control.MousePosition.X >= theScreen.Bounds.X && Control.MousePosition.X <= theScreen.Bounds.X + theScreen.Bounds.Width)
                                                    {

                                                        // Cursor movement counts as motion on screen
                                                        // sources, throttled by the same motionDetectDelay
                                                        // as checkMotion and only while no motion is
                                                        // flagged. The first sighting just records the
                                                        // position; _lastCheckMotiontime moves only when the
                                                        // cursor has actually moved.
                                                        if (DateTimeUtil.TotalMillSceondsMoreThan(this.motionDetectDelay, _lastCheckMotiontime)
                                                            && !MotionDetected)
                                                        {
                                                            if (mouse.X == 0 && mouse.Y == 0)
                                                            {
                                                                this.mouse = Control.MousePosition;
                                                            }
                                                            else if (mouse.X != Control.MousePosition.X || mouse.Y != Control.MousePosition.Y)
                                                            {
                                                                if (CameraControl.Camobject.detector.Audio && !CameraControl.Camobject.detector.Motion
                                                                    || CameraControl.Camobject.detector.recordwithoutmotion)
                                                                {
                                                                    MotionDetected = false;
                                                                }
                                                                else
                                                                {
                                                                    MotionDetected = true;
                                                                }



                                                                this._lastCheckMotiontime = DateTime.Now;
                                                                this.mouse = Control.MousePosition;
                                                            }                                                         
                                                        }                                                    
                                                    }

                                                  
                                                    // 加墨迹

                                                    if (CameraControl.location != null && CameraControl.location.Count > 0)
                                                    {
                                                        // Click rings driven by MainForm's mousecount.
                                                        // showcount is loaded with the frame rate and counts
                                                        // down once per frame. Example at Framerate 20:
                                                        // values 20 to 11 draw four rings of 16 to 10 px,
                                                        // values 10 to 1 draw six rings of 20 to 10 px, and
                                                        // reaching 0 lowers mousecount.
                                                        if (MainForm.CurrentMainForm.mousecount > 0)
                                                        {

                                                            if (showcount == 0 || MainForm.CurrentMainForm.mousecount > 1)
                                                            {
                                                                showcount = (int)Framerate;
                                                                MainForm.CurrentMainForm.mousecount--;
                                                            }

                                                            if (showcount <= Framerate && showcount > (int)Framerate)
                                                            {
                                                                System.Drawing.Color c = System.Drawing.Color.FromArgb(240, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 7, pci.ptScreenPos.y - theScreen.Bounds.Y - 7, 14, 14));


                                                                System.Drawing.Color c2 = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c2, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 6, pci.ptScreenPos.y - theScreen.Bounds.Y - 6, 12, 12));


                                                                System.Drawing.Color c3 = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c3, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 5, pci.ptScreenPos.y - theScreen.Bounds.Y - 5, 10, 10));
                                                                showcount--;
                                                            }
                                                            else if (showcount <= Framerate && showcount > (int)(Framerate / (double)2))
                                                            {
                                                                System.Drawing.Color c4 = System.Drawing.Color.FromArgb(240, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);

                                                                gCam.DrawEllipse(new Pen(c4, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 8, pci.ptScreenPos.y - theScreen.Bounds.Y - 8, 16, 16));

                                                                System.Drawing.Color c5 = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);

                                                                gCam.DrawEllipse(new Pen(c5, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 7, pci.ptScreenPos.y - theScreen.Bounds.Y - 7, 14, 14));

                                                                System.Drawing.Color c6 = System.Drawing.Color.FromArgb(160, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c6, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 6, pci.ptScreenPos.y - theScreen.Bounds.Y - 6, 12, 12));

                                                                System.Drawing.Color c7 = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c7, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 5, pci.ptScreenPos.y - theScreen.Bounds.Y - 5, 10, 10));
                                                                showcount--;
                                                                if (showcount == 0)
                                                                {
                                                                    MainForm.CurrentMainForm.mousecount--;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                System.Drawing.Color c1 = System.Drawing.Color.FromArgb(240, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c1, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 10, pci.ptScreenPos.y - theScreen.Bounds.Y - 10, 20, 20));

                                                                System.Drawing.Color c2 = System.Drawing.Color.FromArgb(200, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c2, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 9, pci.ptScreenPos.y - theScreen.Bounds.Y - 9, 18, 18));

                                                                System.Drawing.Color c3 = System.Drawing.Color.FromArgb(160, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c3, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 8, pci.ptScreenPos.y - theScreen.Bounds.Y - 8, 16, 16));

                                                                System.Drawing.Color c4 = System.Drawing.Color.FromArgb(120, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c4, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 7, pci.ptScreenPos.y - theScreen.Bounds.Y - 7, 14, 14));

                                                                System.Drawing.Color c5 = System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c5, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 6, pci.ptScreenPos.y - theScreen.Bounds.Y - 6, 12, 12));

                                                                System.Drawing.Color c6 = System.Drawing.Color.FromArgb(80, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                                gCam.DrawEllipse(new Pen(c6, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 5, pci.ptScreenPos.y - theScreen.Bounds.Y - 2, 10, 10));
                                                                showcount--;
                                                                if (showcount == 0)
                                                                {
                                                                    MainForm.CurrentMainForm.mousecount--;
                                                                }
                                                            }


                                                        }
                                                        else if (MainForm.CurrentMainForm.mousecount == 0 && MainForm.CurrentMainForm.ismousedown == true)
                                                        {
                                                            System.Drawing.Color c7 = System.Drawing.Color.FromArgb(255, System.Drawing.Color.Red.R, System.Drawing.Color.Red.G, System.Drawing.Color.Red.B);
                                                            gCam.DrawEllipse(new Pen(c7, 2), new Rectangle(pci.ptScreenPos.x - theScreen.Bounds.X - 5, pci.ptScreenPos.y - theScreen.Bounds.Y - 5, 10, 10));

                                                        }

                                                    }

                                                }
                                            }
                                        }

                                    }

                                    var ts = DateTime.Now - dt;
                                    CPUinfo += " DrawString cost time: " + ts.TotalMilliseconds.ToString() + "ms ";
                                    dt = DateTime.Now;
                                });
                            }
                        }
                        catch (Exception exc)
                        {
                            // The frame is disposed here and ex makes the outer block return
                            // before anything is sent.
                            e.Frame.Dispose();
                            LogUtil.LogError(exc);
                            ex = true;
                        }

                        // Disposes gCam and both brushes on the success path and the failure path
                        // alike.
                        if (gCam != null)
                        {
                            gCam.Dispose();
                        }
                        tsBrush.Dispose();
                        sbTs.Dispose();
                        if (ex)
                        {
                            return;
                        }
                    }
                    catch (Exception exx)
                    {
                        LogUtil.LogError(exx);
                    }



                    //WebRTC 推送
                    if (DateTimeUtil.TotalMillSceondsMoreThan(1000 / MainForm.CurrentMainForm.maxRTCFps, DateTime.Now, _lastRTCframeProcessed))
                    {

                        // At most one push per 1000/maxRTCFps ms, for example one per 100 ms at a
                        // value of 10. The timestamp is taken before viewers are checked, so the
                        // time slot is used even when nobody is watching.
                        _lastRTCframeProcessed = DateTime.Now;

                        if (MainForm.CurrentMainForm.webRTCServer != null && MainForm.CurrentMainForm.webRTCServer.UserList.Count > 0)
                        {

                            foreach (var user in MainForm.CurrentMainForm.webRTCServer.UserList)
                            {
                                // Sends only to viewers of this camera's id who are connected and
                                // not viewing locally.
                                if (user.Value.srcCameraID == CameraControl.Camobject.id.ToString() && user.Value.isConnected && user.Value.islocalview == false && NewWebRTCFrame != null)
                                {
                                    if (e != null && e.Frame != null)
                                    {
                                        NewWebRTCFrame(e.Frame.Clone(), user.Value.remoteViewerID + user.Value.srcCameraID.ToString(), CameraControl);
                                    }
                                }
                            }
                        }
                    }


                    //此处传送帧计算帧数,并主动释放第一次复制的帧

                    IsConnected = true;

                    // Interval from the last delivered frame to this frame's arrival time. A zero
                    // or negative value becomes 1 ms, which is 1000 fps and so falls outside the
                    // 40 fps window below.
                    var tt = (time - _lastframeProcessed).TotalMilliseconds;
                    if (tt <= 0)
                    {
                        tt = 1;
                    }

                    var incomeFramerate = 1000 / tt;
                    // Drops the frame when the average including this sample, times 0.9, exceeds
                    // CaptureFramerate. Example: capture 10, five samples averaging 12, incoming
                    // 12.5: (60+12.5)/6*0.9 = 10.875, so the frame is dropped. Rates of 40 or more
                    // skip both this check and the queue.
                    if (incomeFramerate < 40 && incomeFramerate > 0 && _framerates.Count > 0)
                    {
                        var checkframerate = _framerates.Count < 0 ? 1 : _framerates.Average();

                        double check_fr = ((checkframerate * _framerates.Count + incomeFramerate) / (_framerates.Count + 1)) * 0.9;

                        if (check_fr > captureFramerate)
                        {
                            e.Frame.Dispose();
                            return;
                        }
                    }

                    if (incomeFramerate < 40 && incomeFramerate > 0)
                    {
                        // The first sample is seeded with the capture rate instead of the measured
                        // one, so one odd first interval cannot skew the average.
                        if (_framerates.Count == 0)
                        {
                            _framerates.Enqueue(captureFramerate);
                        }
                        else
                        {
                            _framerates.Enqueue(1000 / tt);
                        }

                    }

                    // Trims to nine samples, so Framerate is a short moving average.
                    if (_framerates.Count >= 10)
                    {
                        _framerates.Dequeue();
                    }

                    // Falls back to 1 while the queue is empty; the click-ring countdown length
                    // comes from this value.
                    Framerate = _framerates.Count <= 0 ? 1 : _framerates.Average();

                    {
                        if (NewFrame != null)
                        {
                            // Cleared just before the first hand-off to subscribers.
                            LastFrameNull = false;

                            NewFrame(e.Frame.Clone());

                        }
                    }

                    // Updated only after a delivery, which is why dropped frames stretch the next
                    // interval and slow the measured rate.
                    _lastframeProcessed = time;
                    var ts2 = DateTime.Now - dt;
                    CPUinfo = CPUinfo + " NewFramePaint cost time: " + ts2.TotalMilliseconds.ToString() + "ms ";
                    dt = DateTime.Now;
                }              
            }
            catch
            {
            }
            finally
            {
                // Runs on every path, including the early returns, so the source frame never
                // outlives this handler.
                if (e.Frame != null)
                {
                    e.Frame.Dispose();
                }
            }
        }


        /// <summary>
        /// Builds the overlay text. Date format index 0 uses the current culture, 7 gives no
        /// timestamp, and any other index uses Camobject.format. With both parts present the result
        /// is "time - watermark". With one present it keeps a separating space, for example index 7
        /// with watermark "Gate" gives " Gate". With neither it is empty, and no banner is drawn.
        /// </summary>
        private string format()
        {
            string rtnStr;
            var tsversion = "";
            if (CameraControl.Camobject.dateformatindex == 0)
            {
                tsversion = DateTime.Now.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                if (CameraControl.Camobject.dateformatindex != 7)
                {
                    tsversion = DateTime.Now.ToString(CameraControl.Camobject.format);
                }
            }

            var org_rtcp = CameraControl.Camobject.watermark;

            if (!string.IsNullOrEmpty(org_rtcp) && !string.IsNullOrEmpty(tsversion))
            {
                rtnStr = tsversion + " - " + org_rtcp;
            }
            else
            {
                rtnStr = tsversion + " " + org_rtcp;
                if (string.IsNullOrEmpty(org_rtcp) && string.IsNullOrEmpty(tsversion))
                {
                    rtnStr = "";
                }
            }
            return rtnStr;
        }


        /// <summary>
        /// Works out to: recording enabled, an AForge detector assigned, and either
        /// record-on-detect or the detector's enabled flag set.
        /// </summary>
        public bool MotionDetectedEnabled
        {
            get
            {
                var ret = _motionDetector != null && CameraControl.Camobject.detector.recordondetect && CameraControl.IsEnableRecord;

                if (!ret && CameraControl.IsEnableRecord)
                {
                    ret = _motionDetector != null && CameraControl.Camobject.detector.enabled;

                }
                return ret;
            }


        }



        //根据报警模式检测不同条件下的报警操作

        private void checkMotion(Bitmap bitmap)
        {
            // A check runs only when five seconds have passed since the last detection and
            // motionDetectDelay ms since the last check. On detection, the delay becomes the
            // configured frequency in recordmode, or otherwise half of Recorder.MaxRecordtime in
            // milliseconds, for example 60 gives 30000. No motion sets the delay to 0 so the next
            // frame is checked; a disabled detector waits 3000 ms.
            try
            {
                // 延时5s后检查
                
                if (DateTimeUtil.TotalSceondMoreThan(5, _lastmotiondetectedtime) &&
                    DateTimeUtil.TotalMillSceondsMoreThan(motionDetectDelay, _lastCheckMotiontime))
                {
                    MotionDetected = false;


                    // Zones are computed on demand; the flag stays set until SetMotionZones
                    // succeeds, which needs a known frame size.
                    if (CameraControl.NeedMotionZones)
                    {

                        CameraControl.NeedMotionZones = !SetMotionZones(CameraControl.Camobject.detector.motionzones);
                    }

                    if (MotionDetectedEnabled)//Camera没有开启时，不进行移动检测
                    {
                        NowAlarmLevel = _newMotionDetector.ProcessFrame(bitmap);


                        // Besides the threshold, the first check ever and any check more than an
                        // hour after the last detection also count as motion. So a MinValue
                        // detection time reports motion on the first check.
                        if (NowAlarmLevel >= _alarmLevel || _lastCheckMotiontime == DateTime.MinValue || DateTime.Now.Subtract(_lastmotiondetectedtime).TotalHours > 1)
                        {
                            detectedTimes++;

                            this.MotionDetected = true;

                            if (CameraControl.Camobject.detector.recordmode)
                            {
                                motionDetectDelay = (StringUtil.StrToInt(CameraControl.Camobject.detector.frequency, 0));

                            }
                            else
                            {
                                motionDetectDelay = (StringUtil.StrToInt(Recorder.MaxRecordtime / 2, 0)) * 1000;
                            }



                            this._lastmotiondetectedtime = DateTime.Now;

                            if (MotionDetectedAlarm != null)
                            {
                                MotionDetectedAlarm(this, new EventArgs());
                            }
                        }
                        else
                        {
                            motionDetectDelay = 0;

                        }


                    }
                    else
                    {
                        motionDetectDelay = 3000;
                    }
                    // Recorded for every check that passed the gate, whatever the outcome, so the
                    // new delay is counted from now.
                    _lastCheckMotiontime = DateTime.Now;
                }
                detectedTimes = 0;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }





        /// <summary>
        /// Overlay drawn stretched over every frame before zoom and text; Dispose releases it.
        /// </summary>
        public System.Drawing.Image Mask { get; set; }
    }
}
