/*
 * Plays a list of recorded files in sequence: videos through an FFMPEGPlayer whose frames go into
 * a hosted WinForms ControlImage, and any path containing "jpg" as a still, advanced each second
 * by a WinForms timer. Play resolves currentVideoIndex into videoSource and starts the decoder or
 * loads the bitmap. It then redraws a 90-minute ruler and the recorded-segment bars, and each
 * decoded frame moves the position marker. Decoder callbacks are marshalled with
 * Dispatcher.Invoke, and end of stream or an error goes to playNext, which advances or ends the
 * list. A clip's start time is taken as its file's last-write time minus videolength.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Drawing;
using System.IO;
using System.Threading;

using AForge.Video;
using AForge.Video.DirectShow;

using System.Windows.Threading;
using TALRORO.ControlLibrary.Controls;
using TALRORO.Common.Util;
using TALRORO.Common.Classes;
using TALRORO.Common.EventHandlers;
using SecCamSystem.AppCode;
using NAudio.Wave;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
namespace SecCamSystem.Controls
{
    /// <summary>
    /// Interaction logic for ControlWPFPlayer.xaml
    /// </summary>
    public partial class ControlWPFPlayer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The WinForms picture control hosted in formHost; video frames, stills and status text
        /// such as "Ended" are all shown through it.
        /// </summary>
        public ControlImage pb = new ControlImage();


        /// <summary>
        /// Index into ListVideoPaths of the file playing. setEnabled clamps it into range, but
        /// playNext can leave it equal to Count after the last file, and Play then does nothing
        /// until the list holds a further entry.
        /// </summary>
        public int currentVideoIndex = 0;
        /// <summary>
        /// Last frame handed over by the decoder and shown in pb; stopffsource detaches it from pb
        /// before disposing it.
        /// </summary>
        Bitmap currentFrame;

        /// <summary>
        /// Decoder for the current video file, or null when none runs; Startffsource replaces it
        /// and stopffsource unsubscribes and clears it.
        /// </summary>
        FFMPEGPlayer ffsource = null;

        /// <summary>
        /// Full path of the file playing, assigned in CheckVideoPlayTime after the previous value
        /// has been read to detect an hour change.
        /// </summary>
        public string videoSource;

        /// <summary>
        /// Image name prefixes. btnPlay and btnAudio state is read back by checking which of these
        /// names the NormalImage path contains, so no name may contain another.
        /// </summary>
        private const string PLAY = "PlayBtn";
        private const string PAUSE = "PauseBtn";
        private const string SOUNDON = "SoundOn";
        private const string SOUNDOFF = "SoundOff";
        private const int MAXSPEEDLEVEL = 4;
        /// <summary>
        /// Volume handed to each new decoder and kept in step with slider1.
        /// </summary>
        private float volume = 50f;
        private bool ismuted = false;

        /// <summary>
        /// Set by endPlay and cleared by Play. While true, clicks on the video no longer toggle the
        /// overlay, and grabbing the ruler marker does not pause or resume.
        /// </summary>
        public bool isend = false;
        /// <summary>
        /// Re-entry guard for the click handler that toggles the overlay.
        /// </summary>
        public bool isclick = false;
        /// <summary>
        /// True while a click has hidden the controls overlay; Escape or the next click shows it
        /// again.
        /// </summary>
        public bool ishide = false;

        /// <summary>
        /// Clip length in seconds, used to work back from a file's last-write time to when
        /// recording began. It starts at 60 and becomes the decoder's Duration once a video opens,
        /// so the drawing done inside Play still uses the previous clip's value.
        /// </summary>
        public int videolength = 60;

        /// <summary>
        /// True while stills are shown. timer_Tick advances only then, so the timer can keep
        /// running during a video without effect.
        /// </summary>
        private bool playimage = false;

        /// <summary>
        /// Pixels per ruler minute, set in DrawScale as axis width / 90; a Width of 930 gives a 900
        /// px axis and 10 px per minute. DrawLine, DrawPoint and the ruler mouse handlers all read
        /// it.
        /// </summary>
        private float SmallSteps;

        /// <summary>
        /// Drives the still-image slideshow at one file per second, independent of SpeedRatio.
        /// </summary>
        System.Windows.Forms.Timer watchtimer = new System.Windows.Forms.Timer();

        private ManualResetEvent areVideoOpenEvent = new ManualResetEvent(true);

        public ControlWPFPlayer()
        {
            InitializeComponent();

            // Zoom keeps each frame's aspect ratio while filling the host.
            pb.SizeMode = PictureBoxSizeMode.Zoom;
            pb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formHost.Child = pb;

            setButtonImage(btnstop, "StopBtn");
            setButtonImage(btnPre, "PreBtn");
            setButtonImage(btnPlay, PLAY);
            setButtonImage(btnNext, "NextBtn");
            setButtonImage(btnAudio, SOUNDON);

            setButtonImage(btnStart, PLAY);

            setbtnImage(btnShare, "share");
            setbtnImage(btnFullScreen, "Resize-to-fullscreen");

            // Item n of the speed list means 2^(4-n) times: items 0 to 4 read 16 X down to 1 X,
            // and items 5 to 7 read 1/2 X to 1/8 X, matching SpeedRatio.
            for (int speedRatioNo = 4; speedRatioNo >= 0; speedRatioNo--)
            {
                this.combospd.Items.Add(Convert.ToString(Math.Pow(2, speedRatioNo)) + " X");
            }
            for (int speedRatioNum = 1; speedRatioNum <= 3; speedRatioNum++)
            {
                this.combospd.Items.Add("1/" + Convert.ToString(Math.Pow(2, speedRatioNum)) + " X");
            }            
            // speedRatioIndex is static, so a new player opens at the speed last chosen in any
            // instance, or 1 X if none was chosen.
            this.combospd.SelectedIndex = speedRatioIndex;

            this.KeyDown += controlWPFPlayer1_KeyDown;

            // A Windows Forms timer raises Tick on the UI message loop, so timer_Tick can call
            // Play and touch controls directly.
            watchtimer.Interval = 1000;
            watchtimer.Tick += new EventHandler(timer_Tick);

        }

        private void largIconListView1_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void controlWPFPlayer1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape restores everything a click hides plus the ruler, segment and marker
            // canvases, and resets videoimage's margin when btnClose shows an "Open" image.
            // OutofFullScreen is raised even when nothing was hidden, with null sender and args.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                if (ishide)
                {
                    videoset.Visibility = Visibility.Visible;
                    btnFullScreen.Visibility = Visibility.Visible;
                    btnShare.Visibility = Visibility.Visible;
                    txtTime.Visibility = Visibility.Visible; 
                    RulerCanvas.Visibility = Visibility.Visible;
                    LineCanvas.Visibility = Visibility.Visible;
                    PointCanvas.Visibility = Visibility.Visible;
                    myLayoutRoot.Visibility = Visibility.Visible;
                    if (btnClose.ImageSource.Contains("Open"))
                    {
                        videoimage.Margin = new Thickness(20, 0, 20, 80);
                        btnClose.Visibility = Visibility.Visible;
                    }
                    ishide = false;
                }
                if (OutofFullScreen != null)
                {
                    OutofFullScreen(null, null);
                }
            }
        }

        #region "Events"
        /// <summary>
        /// Raised at the end of each successful Play with the path being played.
        /// </summary>
        public event TEventHanlder<string> PlayingVideoChanged;
        #endregion
        /// <summary>  
        /// Play Source  
        /// </summary>
        public string VideoSource
        {
            get
            {
                return videoSource;
            }
        }

        /// <summary>  
        /// Play Index  
        /// </summary>
        public int CurrentVideoIndex
        {
            get
            {
                return currentVideoIndex;
            }
            set
            {
                // Setting the index starts playback at once; Play ignores an index outside
                // ListVideoPaths.
                currentVideoIndex = value;
                Play();
            }
        }

        /// <summary>
        /// Play List Source
        /// </summary>
        public List<string> ListVideoPaths { get; set; }

        /// <summary>
        /// Recorded segments that DrawLine turns into bars: each entry's Videotime is the segment
        /// start and Second its length in seconds.
        /// </summary>
        public List<Videolist> ListVideoCounts { get; set; }

        // speed ratio
        private static int speedRatioIndex = 4;
        public static float SpeedRatio
        {
            get
            {
                // 2 raised to (4 - selected index): index 4 gives 1, index 0 gives 16, index 7
                // gives 0.125. The index is static, so every player shares this value.
                return (float)Math.Pow(2, 4 - speedRatioIndex);
            }
            
        }

        public float Volume
        {
            get
            {
                return volume;
            }
            set
            {

                volume = value;
                // Setting slider1 raises slider1_ValueChanged, which sets Volume again; WPF raises
                // ValueChanged only when the value actually changes, so the second pass ends
                // there.
                slider1.Value = value;
                if (ffsource != null)
                {
                    ffsource.Volume = value;
                }

            }
        }
        private bool isautoPlayNext = true;
        public bool IsMuted
        {
            get
            {
                return ismuted;
            }
            set
            {
                ismuted = value;
                if (ffsource != null)
                {
                    // The flag is also handed to each new decoder in Startffsource, and
                    // ffsource_IsMutedChanged keeps the audio button image in step with the
                    // decoder.
                    ffsource.IsMuted = value;
                }
            }
        }

        public bool IsAutoPlayNext
        {
            get
            {
                return isautoPlayNext;
            }
            set
            {
                isautoPlayNext = value;

            }
        }
        public bool IsEnd
        {
            get
            {
                return isend;
            }
        }

        private void MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Does nothing while btnFullScreen still shows the "Resize-to-fullscreen" image it
            // gets in the constructor.
            if(btnFullScreen.NormalImage.Contains("Resize-to-fullscreen"))            {                return;            }
            if (this.isclick == true)
            {
                return;
            }
            if (e.ChangedButton == MouseButton.Left)
            {
                if (this.isend == false)
                {
                    this.isclick = true;                    
                    if (ishide)
                    {
                        videoset.Visibility = Visibility.Visible;
                        btnFullScreen.Visibility = Visibility.Visible;
                        btnShare.Visibility = Visibility.Visible;
                        txtTime.Visibility = Visibility.Visible;
                        myLayoutRoot.Visibility = Visibility.Visible;
                        // btnClose is toggled with the rest only while it shows an "Open" image.
                        // Unlike Escape, a click leaves the ruler canvases and videoimage's margin
                        // alone.
                        if (btnClose.ImageSource.Contains("Open"))
                        {
                            btnClose.Visibility = Visibility.Visible;
                        }
                        ishide = false;
                    }
                    else
                    {
                        videoset.Visibility = Visibility.Hidden;
                        btnFullScreen.Visibility = Visibility.Hidden;
                        btnShare.Visibility = Visibility.Hidden;
                        txtTime.Visibility = Visibility.Hidden;
                        myLayoutRoot.Visibility = Visibility.Hidden;
                        if (btnClose.ImageSource.Contains("Open"))
                        {
                            btnClose.Visibility = Visibility.Hidden;
                        }
                        ishide = true;
                    }
                    this.isclick = false;
                }
            }
        }

        public void StartPlayer(int startindex=0)
        {
            currentVideoIndex = startindex;
            Play();
            // Indexing here throws for a null list or a startindex outside it, because this line
            // runs outside Play's own try block.
            if (ListVideoPaths[startindex].Contains("jpg"))
            {
                playimage = true;
                watchtimer.Start();            
            }
            else
            {
                playimage = false;
                watchtimer.Stop();            
            }
        }

        public void DrawLines()
        {
            // Reads Width rather than ActualWidth, so the control needs an explicit Width; an
            // unset WPF Width is NaN. The slider gets the ruler's width of Width - 30.
            this.line11.X2 = this.Width;
            this.VideoSlider.Width = this.Width - 30;
        }
        public void DrawLine()
        {
            // Bars are placed against the ruler that DrawScale built, which covers 15 minutes
            // before the current clip's hour through 75 minutes after it. Each segment's hour
            // picks one of three offsets.
            LineCanvas.Children.Clear();
            for (int i = 0; i < ListVideoCounts.Count; i++)
            {
                Line line2 = new Line();
                FileInfo file = new FileInfo(this.VideoSource);
                // A segment from an earlier hour is shifted back 45 minutes before taking its
                // minute. For 13:50:00 against a 14:xx clip, 13:05:00 gives 300 s, so at 10 px per
                // minute the bar starts 50 px in, the 13:50 point of the ruler.
                if (ListVideoCounts[i].Videotime.Hour< file.LastWriteTime.AddSeconds(-videolength).Hour)
                {
                    int mintime = (ListVideoCounts[i].Videotime.AddMinutes(-45).Minute) * 60;
                    int timesum = mintime + ListVideoCounts[i].Videotime.AddMinutes(-45).Second;
                    // X1 builds on the template line's X1 and X2 on its X2, so the bar spans
                    // Second seconds of ruler plus whatever the template itself spans.
                    line2.X1 = this.line.X1 + this.SmallSteps / 60 * timesum;
                    line2.Y1 = this.line.Y1;
                    line2.X2 = this.line.X2 + this.SmallSteps / 60 * (timesum + ListVideoCounts[i].Second);
                    line2.Y2 = this.line.Y2;
                    line2.Stroke = this.line.Stroke;
                    line2.StrokeThickness = this.line.StrokeThickness;
                    LineCanvas.Children.Add(line2);
                }
                else if (ListVideoCounts[i].Videotime.Hour == file.LastWriteTime.AddSeconds(-videolength).Hour)
                {
                    // Same hour as the clip: 15 steps for the quarter hour before it, then minutes
                    // and seconds; 14:20:30 at 10 px per minute gives 150 + 205 = 355 px.
                    int mintime = (ListVideoCounts[i].Videotime.Minute) * 60;
                    int timesum = mintime + ListVideoCounts[i].Videotime.Second;
                    line2.X1 = this.line.X1 + this.SmallSteps * 15 + this.SmallSteps / 60 * timesum;
                    line2.Y1 = this.line.Y1;
                    line2.X2 = this.line.X2 + this.SmallSteps * 15 + this.SmallSteps / 60 * (timesum + ListVideoCounts[i].Second);
                    line2.Y2 = this.line.Y2;
                    line2.Stroke = this.line.Stroke;
                    line2.StrokeThickness = this.line.StrokeThickness;
                    LineCanvas.Children.Add(line2);
                }
                else
                {
                    // A later hour starts after the 75-step mark, so only its first 15 minutes
                    // land on the ruler's last quarter hour.
                    int mintime = (ListVideoCounts[i].Videotime.Minute) * 60;
                    int timesum = mintime + ListVideoCounts[i].Videotime.Second;
                    line2.X1 = this.line.X1 + this.SmallSteps * 75 +this.SmallSteps / 60 * timesum;
                    line2.Y1 = this.line.Y1;
                    line2.X2 = this.line.X2 + this.SmallSteps * 75 + this.SmallSteps / 60 * (timesum + ListVideoCounts[i].Second);
                    line2.Y2 = this.line.Y2;
                    line2.Stroke = this.line.Stroke;
                    line2.StrokeThickness = this.line.StrokeThickness;
                    LineCanvas.Children.Add(line2);
                }
            }            
        }

        public void DrawScale()
        {
            VideoSlider.Width = this.Width - 30;
            RulerCanvas.Children.Clear();
            FileInfo file = new FileInfo(this.VideoSource);
            // Recording start of the current file; hourtime drops only its minutes, keeping
            // seconds that the "hh:mm" labels never show.
            DateTime starttime = file.LastWriteTime.AddSeconds(-videolength);
            DateTime hourtime = starttime.AddMinutes(-starttime.Minute);
            TimeLineStartTime = starttime.Date.AddHours(starttime.Hour);

            this.timeAxis.X2 = this.Width -30;
            float width = (int)this.timeAxis.X2;
            // The axis is divided into 90 one-minute steps, with 91 ticks for steps 0 through 90.
            this.SmallSteps = width / 90;
            RulerCanvas.Children.Add(this.timeAxis);
            for (int i = 0; i <= 90; i++)
            {
                Line line2 = new Line();
                // Tick sizes: steps 5, 15, 25 and so on reach the template's full height, other
                // multiples of 10 start 3 px lower, and the rest start 6 px lower, all ending at
                // the same Y2.
                if ((i + 5) % 10 == 0)
                {
                    line2.X1 = this.minScale.X1 + this.SmallSteps * i;
                    line2.Y1 = this.minScale.Y1;
                    line2.X2 = this.minScale.X2 + this.SmallSteps * i;
                    line2.Y2 = this.minScale.Y2;
                    line2.Stroke = this.minScale.Stroke;
                    line2.StrokeThickness = this.minScale.StrokeThickness;
                    RulerCanvas.Children.Add(line2);
                }
                else if (i % 10 == 0)
                {
                    line2.X1 = this.minScale.X1 + this.SmallSteps * i;
                    line2.Y1 = this.minScale.Y1 + 3;
                    line2.X2 = this.minScale.X2 + this.SmallSteps * i;
                    line2.Y2 = this.minScale.Y2;
                    line2.Stroke = this.minScale.Stroke;
                    line2.StrokeThickness = this.minScale.StrokeThickness;
                    RulerCanvas.Children.Add(line2);
                }
                else
                {
                    line2.X1 = this.minScale.X1 + this.SmallSteps * i;
                    line2.Y1 = this.minScale.Y1 + 6;
                    line2.X2 = this.minScale.X2 + this.SmallSteps * i;
                    line2.Y2 = this.minScale.Y2;
                    line2.Stroke = this.minScale.Stroke;
                    line2.StrokeThickness = this.minScale.StrokeThickness;
                    RulerCanvas.Children.Add(line2);
                }
                // Every 15 steps a label shows hourtime + 15 * (i / 15 - 1) minutes, so step 0 is
                // 15 minutes before the hour and step 90 is 75 after. A clip starting at 14:37
                // gets labels from 01:45 PM to 03:15 PM in 12-hour form.
                if (i % 15 == 0)
                {
                    string str = string.Format("{0:hh:mm tt}", hourtime.AddMinutes(15 * (i / 15 - 1)));
                    if (0 == i)
                    {
                        // Labels shift left by 10 px at the first tick, 30 px at the last and 20
                        // px elsewhere, which keeps the end labels inside the ruler.
                        this.DrawText(line2.X1 - 10, line2.Y2 + 2, str, System.Windows.Media.Colors.White);
                    }
                    else if (90 == i)
                    {
                        this.DrawText(line2.X1 - 30, line2.Y2 + 2, str, System.Windows.Media.Colors.White);
                    }
                    else
                    {
                        this.DrawText(line2.X1 - 20, line2.Y2 + 2, str, System.Windows.Media.Colors.White);
                    }
                }
            }
        }
        /// <summary>
        /// The marker sits SmallSteps * (15 + minute) + SmallSteps / 60 * second from the ruler's
        /// left edge; 14:37:30 at 10 px per minute gives 520 + 5 = 525. Only minute and second are
        /// read, so the hour is taken to be the one DrawScale labelled.
        /// </summary>
        public void DrawPoint(DateTime pointtime)
        {
            this.PointCanvas.Children.Clear();
            this.pointScale.X1 = 0;
            this.pointScale.X2 = 0;
                      
            this.pointScale.X1 = this.pointScale.X1 + this.SmallSteps * (15 + pointtime.Minute) + this.SmallSteps / 60 * pointtime.Second;
            // The marker spans y 3 to 28, and its caps reach 3 px to each side, the same ±3 px
            // zone that PointCanvas_MouseDown treats as grabbing the marker.
            this.pointScale.Y1 = 3;
            this.pointScale.Y2 = 28;
            this.pointScale.X2 = this.pointScale.X2 + this.SmallSteps * (15 + pointtime.Minute) + this.SmallSteps / 60 * pointtime.Second;
            PointCanvas.Children.Add(this.pointScale);

            this.topScale.X1 = this.pointScale.X1 - 3;
            this.topScale.Y1 = this.pointScale.Y1;
            this.topScale.X2 = this.pointScale.X2 + 3;
            this.topScale.Y2 = this.pointScale.Y1;
            PointCanvas.Children.Add(this.topScale);

            this.bottomScale.X1 = this.pointScale.X1 - 3;
            this.bottomScale.Y1 = this.pointScale.Y2;
            this.bottomScale.X2 = this.pointScale.X2 + 3;
            this.bottomScale.Y2 = this.pointScale.Y2;
            PointCanvas.Children.Add(this.bottomScale);
        }
        /// <summary>
        /// Labels go into RulerCanvas, so the Clear at the start of DrawScale removes them along
        /// with the ticks.
        /// </summary>
        private void DrawText(double x, double y, string text, System.Windows.Media.Color color)
        {
            TextBlock txtb = new TextBlock();
            txtb.Text = text;
            txtb.FontSize = 10;
            txtb.Foreground = new SolidColorBrush(color);
            Canvas.SetLeft(txtb, x);
            Canvas.SetTop(txtb, y);
            RulerCanvas.Children.Add(txtb);
        }
        public void StopPlayer()
        {
            stopffsource();
            setbtnPlayImage(PLAY);
            // setEnabled also clamps currentVideoIndex back into range; the stop button is
            // disabled only after it runs.
            setEnabled();
            this.btnstop.IsEnabled = false;
        }

        public event EventHandler PlayAtEnd;

        #region"Private method" 
        private void setbtnPlayImage(string imagetype)
        {
            this.setButtonImage(btnPlay, imagetype);
        }
        /// <summary>
        /// Sets all four button states from one name; any exception from the setters is swallowed
        /// and the button keeps its old images.
        /// </summary>
        private void setButtonImage(ControlPressImageButton btn, string imagename)
        {
            try
            {
                btn.NormalImage = String.Format("/Resources/mediaplayer/{0}_Normal.png", imagename);
                btn.OverImage = String.Format("/Resources/mediaplayer/{0}_Over.png", imagename);
                btn.PressedImage = String.Format("/Resources/mediaplayer/{0}_Pressed.png", imagename);
                btn.DisableImage = String.Format("/Resources/mediaplayer/{0}_Disabled.png", imagename);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets only the normal and hover images, using a "-normal"/"-over" suffix in the
        /// MediaPlayer folder; pressed and disabled images are left as they were.
        /// </summary>
        public void setbtnImage(ControlPressImageButton btn, string imagename)
        {
            try
            {
                btn.NormalImage = String.Format("/Resources/MediaPlayer/{0}-normal.png", imagename);
                btn.OverImage = String.Format("/Resources/MediaPlayer/{0}-over.png", imagename);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Clamps the index to 0..Count-1 and enables the neighbour buttons. With three files,
        /// index 0 disables only Previous and index 2 only Next; an empty or null list forces index
        /// 0 and disables both.
        /// </summary>
        private void setEnabled()
        {
            if (this.ListVideoPaths == null || this.ListVideoPaths.Count == 0)
            {
                this.currentVideoIndex = 0;
                this.btnPre.IsEnabled = false;
                this.btnNext.IsEnabled = false;
                return;
            }
            if (this.currentVideoIndex < 0)
            {
                this.currentVideoIndex = 0;
            }
            if (this.currentVideoIndex == 0)
            {
                this.btnPre.IsEnabled = false;
            }
            else
            {
                this.btnPre.IsEnabled = true;
            }
            if (this.currentVideoIndex > ListVideoPaths.Count - 1)
            {
                this.currentVideoIndex = ListVideoPaths.Count - 1;
            }
            if (this.currentVideoIndex == this.ListVideoPaths.Count - 1)
            {
                this.btnNext.IsEnabled = false;
            }
            else
            {
                this.btnNext.IsEnabled = true;
            }
        }

        /// <summary>
        /// With a PlayAtEnd subscriber the decoder stops but the index stays at Count and the
        /// buttons are untouched, so the subscriber can append files and call Play. Without one,
        /// StopPlayer clamps the index back to the last file.
        /// </summary>
        private void endPlay()
        {
            isend = true;
            txtInfo.Visibility = Visibility.Visible;

            if (PlayAtEnd != null)
            {
                pb.Text = "Waiting for new media file...";
                stopffsource();
                PlayAtEnd(this, new EventArgs());
            }
            else
            {
                pb.Text = "Ended";
                StopPlayer();
            }
            
        }

        private void playNext(bool isneedIncrease = true)
        {
            // Passing false replays the current index, or ends the list if it is already past the
            // last file.
            if (isneedIncrease)
            {
                currentVideoIndex += 1;
            }

            if (currentVideoIndex >= ListVideoPaths.Count)
            {
                // Holds the index at Count so Play ignores it until the list grows.
                currentVideoIndex = ListVideoPaths.Count;
                watchtimer.Stop();
                endPlay();
                // The still is cleared from pb before disposal so the control never paints a
                // disposed bitmap.
                if (bmp != null)
                {
                    if (pb.Image == bmp)
                    {
                        pb.Image = null;
                    }
                    bmp.Dispose();
                    bmp = null;
                }
                if (VideoDayChange != null)
                {
                    // Raised with null sender and args once the whole list has been played.
                    VideoDayChange(null, null);
                }

            }
            else
            {
                Play();
            }
        }

        public void Play()
        {
            try
            {
                if (this.ListVideoPaths != null)
                {
                    // A null list or an index outside it leaves the player as it was, and any
                    // exception below is logged rather than thrown.
                    if (currentVideoIndex >= 0 && this.ListVideoPaths.Count > currentVideoIndex)
                    {


                        this.formHost.Visibility = Visibility.Visible;
                        this.btnStart.Visibility = Visibility.Hidden;
                        this.img.Visibility = Visibility.Hidden;
                        isend = false;
                        pb.Text = "";
                
                        txtInfo.Visibility = Visibility.Hidden;

                        // Must run before the branch below, since it is what sets videoSource for
                        // the new index.
                        CheckVideoPlayTime();

                        if (!videoSource.Contains("jpg"))
                        {
                            playimage = false;
                            Startffsource();
                        }
                        else
                        {
                            // The timer is started when switching into stills; a running slideshow
                            // just keeps ticking.
                            if (!playimage) 
                            {                                 
                                watchtimer.Start();
                            }
                            playimage = true;
                            getbitmap(videoSource);
                            pb.Image = bmp;
                        }
                        // The pause image is shown for stills too, though changePlayState can only
                        // pause a decoder, so a slideshow keeps advancing.
                        this.setbtnPlayImage(ControlWPFPlayer.PAUSE);
                        setEnabled();

                        this.btnstop.IsEnabled = true;

                        // The ruler, slider width and segment bars are redrawn for every file,
                        // using the new file's time and the current videolength.
                        DrawScale();
                        DrawLines();
                        DrawLine();

                        if (PlayingVideoChanged != null)
                        {
                            PlayingVideoChanged(this, new TALRORO.Common.EventHandlers.TEventArgs<string>(videoSource));
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        private void timer_Tick(Object sender,EventArgs e)
        {
            if (playimage)
            {
                // Advances one still per tick; at the end of the list playNext stops this timer.
                playNext();
            }
        }
        Bitmap bmp;
        /// <summary>
        /// Loads a new bitmap and disposes the old one, first moving pb off it if pb was showing
        /// it. A missing file or a load error leaves bmp unchanged, so the previous still stays on
        /// screen.
        /// </summary>
        private void getbitmap(string imgpath)
        {            
            try{
            if(File.Exists(imgpath))
            {          
                Bitmap old = bmp;
                bmp = new Bitmap(imgpath);//创建Bitmap对象
                if (old != null)
                {
                    if (pb.Image == old)
                    {
                        pb.Image = bmp;
                    }
                    old.Dispose();
                }
            }
            }
            catch
            {
            }        
        }
        private void CheckVideoPlayTime()
        {
            // Compares the date-and-hour bucket of the old and new files' start times. A previous
            // file written at 14:59:30 with videolength 60 starts at 14:58:30, in hour 14; a new
            // one written at 15:00:40 starts at 14:59:40, also hour 14, so no event is raised. The
            // first call, with no previous source, never raises VideoHourChange.
            string timepath;
            if (this.VideoSource == null)
            {
                videoSource = ListVideoPaths[currentVideoIndex];
            }
            else
            {   
            timepath = new FileInfo(this.VideoSource).LastWriteTime.AddSeconds(-this.videolength).ToString("yyyy-MM-dd_HH");
            videoSource = ListVideoPaths[currentVideoIndex];
            string timenow =new FileInfo(ListVideoPaths[currentVideoIndex]).LastWriteTime.AddSeconds(-this.videolength).ToString("yyyy-MM-dd_HH");
            if (timepath != timenow)
            {
                if (VideoHourChange != null)
                {
                    VideoHourChange(null, null);
                }
            }
            }
        }
        #endregion

        #region"Event method"
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            this.changePlayState();
        }

        private void changePlayState()
        {
            // The current state is read from the button image: showing the pause image means a
            // video is playing.
            if (this.btnPlay.NormalImage.Contains(ControlWPFPlayer.PAUSE))
            {
                // With no decoder, as for stills, this branch does nothing and the button keeps
                // its pause image.
                if (ffsource != null)
                {
                    ffsource.IsPaused = true;
                    this.setbtnPlayImage(ControlWPFPlayer.PLAY);
                }
            }
            else
            {
                if (ffsource != null)
                {
                    ffsource.IsPaused = false;
                }
                else
                {
                    // After StopPlayer there is no decoder, so the play button restarts the file
                    // at the current index.
                    Play();
                }
                this.setbtnPlayImage(ControlWPFPlayer.PAUSE);


            }
        }

        private void btnstop_Click(object sender, RoutedEventArgs e)
        {
            StopPlayer();
        }

        private void btnPre_Click(object sender, RoutedEventArgs e)
        {
            // An index of -1 is ignored by Play; setEnabled keeps this button disabled at index 0.
            currentVideoIndex = currentVideoIndex - 1;
            Play();
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            playNext();
        }

        private void combospd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The static index changes the running decoder at once and every later decoder at
                // its start.
                speedRatioIndex = this.combospd.SelectedIndex;
                if (this.ffsource != null)
                {
                    this.ffsource.SpeedRatio = SpeedRatio;
                }

            }
            catch (System.Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.Volume = (float)this.slider1.Value;
        }

        private void btnAudio_Click(object sender, RoutedEventArgs e)
        {
            // Mute state is read from the button image: showing the sound-on image means audio is
            // currently on.
            if (this.btnAudio.NormalImage.Contains(ControlWPFPlayer.SOUNDON))
            {
                this.IsMuted = true;
                this.setButtonImage(btnAudio, ControlWPFPlayer.SOUNDOFF);
            }
            else
            {
                this.IsMuted = false;
                this.setButtonImage(btnAudio, ControlWPFPlayer.SOUNDON);
            }
        }

        #endregion

        #region"FFMPEG Player"
        private void Startffsource()
        {
            lock (this)
            {
                // Any previous decoder is stopped first so only one feeds frames; an empty
                // videoSource leaves nothing running.
                this.stopffsource();
                if (!String.IsNullOrEmpty(this.videoSource))
                {
                    this.Seek.Visibility = Visibility.Hidden;
                    
                    ffsource = new FFMPEGPlayer(this.videoSource);
                    ffsource.ByLocalPlayer = true;
                    // Speed, volume and mute are set before Start so the first frames already use
                    // them.
                    ffsource.SpeedRatio = ControlWPFPlayer.SpeedRatio;
                    ffsource.Volume = this.Volume;
                    ffsource.IsMuted = this.IsMuted;

                    ffsource.NewFrame += ffsource_NewFrame;
                    ffsource.IsMutedChanged += ffsource_IsMutedChanged;
                    ffsource.PlayingFinished += ffsource_PlayingFinished;
                    ffsource.VideoSourceError += ffsource_VideoSourceError;
                    ffsource.VideoOpened += ffsource_VideoOpened;

                    

                    ffsource.Start();
                }
            }
        }
        private void stopffsource()
        {
            try
            {
                if (ffsource != null)
                {

                    ffsource.Stop();

                    // Handlers are removed after Stop so a stopped decoder no longer drives the UI
                    // or playNext.
                    ffsource.NewFrame -= ffsource_NewFrame;
                    ffsource.IsMutedChanged -= ffsource_IsMutedChanged;
                    ffsource.VideoSourceError -= ffsource_VideoSourceError;
                    ffsource.PlayingFinished -= ffsource_PlayingFinished;
                    ffsource.VideoOpened -= ffsource_VideoOpened;
                }
                ffsource = null;

                this.txtTime.Text = "";
                

                // pb is moved off the frame before it is disposed so the picture box never paints
                // a disposed bitmap.
                if (currentFrame != null)
                {
                    if (pb.Image == currentFrame)
                    {
                        pb.Image = null;
                    }
                    currentFrame.Dispose();
                    currentFrame = null;
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Parameterless delegate used to cast lambdas for Dispatcher.Invoke, which takes a
        /// Delegate.
        /// </summary>
        private delegate void UIDelegate();

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the calling thread waits until the UI has drawn the
        /// frame and moved the marker. Exceptions inside are swallowed so a bad frame does not stop
        /// playback.
        /// </summary>
        void ffsource_NewFrame(object sender, Video.DirectShow.Internals.NewSafeFrameEventArgs eventArgs)
        {

            if (eventArgs.Frame == null)
                return;
            currentFrame = eventArgs.Frame.UnSafeBitmap;
                        
            this.Dispatcher.Invoke((UIDelegate)(() =>
            {
                try
                {
                    pb.Image = currentFrame;
                    
                    if (ffsource != null)
                    {
                        FileInfo file = new FileInfo(ffsource.Source);
                        if (file.Exists)
                        {
                            // Wall-clock time of the frame: a file written at 14:38:00 with
                            // videolength 60 starts at 14:37:00, and a position of 30.5 s shows
                            // 14:37:30.
                            DateTime starttime = file.LastWriteTime.AddSeconds(-this.videolength);
                            DateTime nowtime = starttime.AddMilliseconds(ffsource.Position.TotalMilliseconds);
                            VideoSlider.Value = ffsource.Position.TotalSeconds;
                            secToTime(ffsource.Position.TotalSeconds);
                            txtTime.Text = nowtime.ToString("yyyy-MM-dd HH:mm:ss");
                            DrawPoint(nowtime);
                        }
                        else
                        {
                            // Without the file on disk no wall-clock time can be derived, so only
                            // the elapsed position is shown.
                            txtTime.Text = ffsource.Position.ToString("hh\\:mm\\:ss");
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }));
        }
        public void secToTime(double ble)
        {
            // Shows "elapsed/total" with fractions of a second cut off; 75.9 s against a slider
            // maximum of 300 gives "00:01:15/00:05:00".
            TimeSpan ts1 = TimeSpan.FromSeconds((int)ble);
            String str1 = ts1.ToString("hh\\:mm\\:ss");
            localvideoTime.Text=str1;
            TimeSpan ts2 = TimeSpan.FromSeconds((int)VideoSlider.Maximum);
            String str2 = ts2.ToString("hh\\:mm\\:ss");
            localvideoTime.Text = str1 + "/" + str2;
        }
        void ffsource_IsMutedChanged(object sender, TALRORO.Common.EventHandlers.TEventArgs<bool> arg)
        {
            if (arg.Arg)
            {
                setButtonImage(btnAudio, ControlWPFPlayer.SOUNDOFF);
            }
            else
            {
                setButtonImage(btnAudio, ControlWPFPlayer.SOUNDON);
            }
        }
        void ffsource_VideoSourceError(object sender, AForge.Video.VideoSourceErrorEventArgs eventArgs)
        {
            // An unreadable file is logged and skipped, so the rest of the list still plays.
            LogUtil.LogError("ffsource_VideoSourceError: " + eventArgs.Description);
            Dispatcher.Invoke((UIDelegate)(() =>
            {

                playNext();

            }));

        }
        void ffsource_PlayingFinished(object sender, AForge.Video.ReasonToFinishPlaying reason)
        {
            // Only EndOfStreamReached advances; any other reason, such as a stop request, leaves
            // the player where it is.
            if (reason == AForge.Video.ReasonToFinishPlaying.EndOfStreamReached)
            {


                Dispatcher.Invoke((UIDelegate)(() =>
                {
                    playNext();
                }));

            }
        }

        /// <summary>
        /// VideoHourChange, VideoDayChange and OutofFullScreen are raised with null sender and
        /// args; TimeLineChange carries the canvas mouse event, and ChangeSecond holds the chosen
        /// second.
        /// </summary>
        public event EventHandler VideoOpened;
        public event EventHandler TimeLineChange;
        public event EventHandler VideoHourChange;
        public event EventHandler VideoDayChange;
        public event EventHandler OutofFullScreen;
        #region"Event"
        void ffsource_VideoOpened(object sender, EventArgs e)
        {
            Dispatcher.Invoke((UIDelegate)(() =>
            {
                // Duration becomes the clip length used for start-time arithmetic and the slider
                // range from now on.
                videolength = ffsource.Duration;
                VideoSlider.Maximum = videolength;
                LogUtil.LogInfo("Video length: " + videolength);
            }));
            
            // Raised after the Invoke above returns, on the thread that called this handler rather
            // than on the UI thread.
            if (VideoOpened != null)
            {
                VideoOpened(sender, e);
            }
        }

        #endregion
        #endregion


        /// <summary>
        /// Pointer position at the start of a marker drag, compared on release to tell a drag from
        /// a click.
        /// </summary>
        System.Windows.Point startpoint;
        bool isdown = false;
        
        private void PointCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Position is taken relative to the element that raised the event.
            System.Windows.Point p = Mouse.GetPosition(e.Source as FrameworkElement);
            // Grabbing within 3 px of the marker starts a drag and toggles the play state, so a
            // playing video pauses while the marker is moved.
            if (p.X >= this.pointScale.X1 - 3 && p.X <= this.pointScale.X1 + 3)
            {
                startpoint = p;
                isdown = true;
                if (isend == false)
                {
                    btnPlay_Click(null, null);
                }
            }
            else
            {
                // A click elsewhere turns x into seconds from the ruler's left edge: x = 525 at 10
                // px per minute gives 3150 s, 52 min 30 s after the ruler start.
                ChangeSecond = (int)(p.X * 60 / SmallSteps);
                if (TimeLineChange != null)
                {
                    TimeLineChange(sender, e);
                }
            }
        }
        /// <summary>
        /// Seconds from the ruler's left edge of the last click or drag, for TimeLineChange
        /// subscribers to read.
        /// </summary>
        public int ChangeSecond;
        /// <summary>
        /// The whole hour the current clip starts in, set by DrawScale: the ruler's step 15, so its
        /// left edge (where ChangeSecond counts from) is 15 minutes earlier.
        /// </summary>
        public DateTime TimeLineStartTime { get; private set; }
        private void PointCanvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (isdown)
            {
                // Moves the marker and both caps with the pointer, measured in PointCanvas
                // coordinates.
                System.Windows.Point now = e.GetPosition(PointCanvas);
                this.pointScale.X1 =now.X;
                this.pointScale.X2 = now.X;

                this.topScale.X1 = this.pointScale.X1 - 3;
                this.topScale.X2 = this.pointScale.X2 + 3;

                this.bottomScale.X1 = this.pointScale.X1 - 3;
                this.bottomScale.X2 = this.pointScale.X2 + 3;
            }
        }
        
        private void PointCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (isdown)
            {
                isdown = false;
                System.Windows.Point p = Mouse.GetPosition(e.Source as FrameworkElement);
                if (isend == false)
                {
                    // Toggles the play state back, undoing the pause from the mouse-down.
                    btnPlay_Click(null, null);
                }
                // A release within 3 px of the grab point counts as a plain click on the marker,
                // so no TimeLineChange is raised.
                if (p.X >= startpoint.X - 3 && p.X <= startpoint.X + 3)
                {
                }
                else
                {
                    ChangeSecond = (int)(p.X * 60 / SmallSteps);
                    if (TimeLineChange != null)
                    {
                        TimeLineChange(sender, e);
                    }
                }
            }
        }

        private void btnShare_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.Clear();
            
            // Puts the current file on the clipboard as a file-drop list, so it can be pasted as a
            // file, then confirms with a message owned by the main form.
            System.Windows.Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { videoSource });
            MessageBoxGalriTra.Show(
                MainForm.CurrentMainForm,
                        "You have successfully copied the file: \r\n" + this.videoSource
            );
            
        }

        private void VideoSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            
        }

        private void VideoSlider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            
        }

        private void VideoSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            
        }

        private void VideoSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
             
        }
    }
}
