/*
 * Browses one camera's recordings in its cache folder, which holds one subfolder per day named
 * year-month-day, and previews or plays them in a hosted WPF player. Selection cascades:
 * addButtons fills comYear, each combo fills the next, comDay fills the day strip listView1, a day
 * loads its files into lst and hour labels into listView2, and an hour fills lstDisplay and the
 * tiles of largIconListView1. Folder scans run on pool threads and control updates go through
 * mUISync.Execute. The shared isloading flag rejects new selections until the step in flight
 * clears it, and player events move the selection to other hours or days.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using SecCamSystem;
using SecCamSystem.Controls;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.Classes;
using TALRORO.Common.EventHandlers;
using AForge.Video.FFMPEG;
using System.Windows.Interop;
using Microsoft.VisualBasic.FileIO;
using TALRORO.ControlLibrary.Base;



namespace SecCamSystem.Forms
{
    /// <summary>
    /// The fields below hold the cascade's state. lst and lstvideolength are parallel lists indexed
    /// together, lstDisplay is the playback queue of full paths, and a null thumbFolder marks image
    /// mode for every branch that tells images from videos.
    /// </summary>
    public class FormHistoryRecords : SecCamSystem.Forms.FormBase
    {
        /// <summary>
        /// Camera whose folders are browsed; its Camobject supplies the name, the record mode and
        /// the recorder's maximum clip length.
        /// </summary>
        private SecCamSystem.Controls.CameraWindow cw;
        /// <summary>
        /// Root cache folder. Paths are built by plain concatenation with the day folder name, so
        /// it must end in a separator.
        /// </summary>
        private string videofolder;
        /// <summary>
        /// Thumbnail root beside the videos. It stays null in image mode, and every image or video
        /// branch below tests it for null.
        /// </summary>
        private string thumbFolder;
        /// <summary>
        /// Last mouse position over the tile list, used to place the tooltip.
        /// </summary>
        private Point tooltipPosition;

        // Memeber variables
        private long previewStartTimeTicks;
        private long previewEndTimeTicks;
        private Thread loadthread;
        /// <summary>
        /// Separate player window, closed with the form if it is still open.
        /// </summary>
        private FormWPFPlayer fwp;
        /// <summary>
        /// Re-entrance guard for the whole cascade. Each selection handler returns at once while it
        /// is true, so setting a combo or list selection inside a step does not start another scan.
        /// A step's final UI callback clears it just before selecting the item that starts the next
        /// step.
        /// </summary>
        private bool isloading=false;

        /// <summary>
        /// Playback queue of full file paths, running from the first clip of the selected hour (or
        /// of the timeline position) to the end of the day's list. Tiles are matched to it by their
        /// SubItems[2] path.
        /// </summary>
        public List<string> lstDisplay= new List<string>();
        /// <summary>
        /// Scratch list of labels. A pool thread fills it and the UI callback copies it into a
        /// combo or list; each step clears it first.
        /// </summary>
        private List<string> lstlistview = new List<string>();
        /// <summary>
        /// Compared with today when no records are found, to choose between the two empty-result
        /// messages.
        /// </summary>
        private DateTime dateSelected = DateTime.Now.Date;

        /// <summary>
        /// Year, month and day parts of the folder name chosen in the combos. They are set on the
        /// UI thread and read by the pool-thread scans.
        /// </summary>
        private string yearselect;
        private string monthselect;
        private string dayselect;
        /// <summary>
        /// Text of the loaded day in the strip, in MM/dd form; listday_DrawItem draws it in white.
        /// </summary>
        private string daylistselect;
        /// <summary>
        /// Clip length in seconds, last computed in listView1_SelectedIndexChanged: 1 for images,
        /// otherwise the recorder's MaxRecordtime. GetVideocount and a newly created player read
        /// this single value.
        /// </summary>
        private int length = 0;
        /// <summary>
        /// Text of the selected hour row; listhour_DrawItem draws it in white.
        /// </summary>
        private string hourlistselect;
        private string directory = "";
        /// <summary>
        /// Every MM/dd in the selected year, in folder order. The day strip shows a window of five
        /// entries from it.
        /// </summary>
        private List<string> lstDay = new List<string>();
        /// <summary>
        /// Clip length per file, at the same index as lst. A file's start time is its LastWriteTime
        /// minus this many seconds.
        /// </summary>
        private List<int> lstvideolength = new List<int>();
        /// <summary>
        /// Set when playback runs past the last clip of a day. The next day load then selects its
        /// first hour and, once tiles arrive, calls PlayNextDay.
        /// </summary>
        private bool playnextday = false;
        /// <summary>
        /// Index of the highlighted day strip row, or -1 when none is highlighted. When the new
        /// selection has this index, the handler skips.
        /// </summary>
        private int iOld = -1;
        /// <summary>
        /// Index of the highlighted hour row, or -1 when none is highlighted. Resetting it to -1
        /// forces the hour handler to reload.
        /// </summary>
        private int Oldhour = -1;
        /// <summary>
        /// Files of the loaded day, sorted by LastWriteTime, with one entry per name.
        /// </summary>
        private List<FileInfo> lst = new List<FileInfo>();
        /// <summary>
        /// Files of the selected hour whose start lies on the selected day. loadFilesFile consumes
        /// the list and clears it.
        /// </summary>
        private List<FileInfo> displayList = new List<FileInfo>();
        /// <summary>
        /// Start time of the first clip queued by a timeline jump.
        /// </summary>
        private DateTime linetime = DateTime.MinValue;
        /// <summary>
        /// Set by a timeline jump into another hour. The hour handler then keeps lstDisplay as it
        /// is, GetVideocount uses changhour, and loadFilesFile selects the tile matching
        /// lstDisplay[0] and clears the flag.
        /// </summary>
        private bool ischangevideo = false;
        private string changhour;
        /// <summary>
        /// Start times of clips near the selected hour. The same list object is given to the player
        /// as ListVideoCounts, and the timeline handler reads it to find the hour's origin.
        /// </summary>
        List<Videolist> lstHourcount = new List<Videolist>();
        bool isfullscreen = false;
        /// <summary>
        /// Form position, saved before going full screen and restored afterwards.
        /// </summary>
        private Point normallocation = new Point();
        private int subold = -1;
        private SecCamSystem.Controls.CameraWindow cameracontrol;
        private int lastvideowidth = 622;
        private int lastvideoheight = 365;
        /// <summary>
        /// Polls every 100 ms to keep the WPF player sized to its host.
        /// </summary>
        System.Windows.Forms.Timer watchtimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Whether the left lists are shown; btnClose_Click toggles it.
        /// </summary>
        private bool leftlistopen = true;

        /// <summary>
        /// In record mode the image cache folder is browsed and thumbFolder stays null, which
        /// switches the rest of the form to image handling. Otherwise videos are browsed, with
        /// thumbnails in a thumbs subfolder.
        /// </summary>
        public FormHistoryRecords(SecCamSystem.Controls.CameraWindow camerawindow)
        {
            InitializeComponent();

            cw = camerawindow;

            this.Text = "Local camera footage - " + camerawindow.Camobject.name;

            if (!camerawindow.Camobject.detector.recordmode)
            {
                videofolder = camerawindow.VideoCacheFolder;
                thumbFolder = videofolder + @"thumbs\";
            }
            else
                videofolder = camerawindow.ImageCacheFolder;
        }

        /// <summary>
        /// Current camera window
        /// </summary>
        public SecCamSystem.Controls.CameraWindow CameraWindow
        {
            get { return cw; }
        }

        #region Events

        /// <summary>
        /// Starts the cascade when the form loads.
        /// </summary>
        private void FormHistory_Load(object sender, EventArgs e)
        {
            addButtons();
        }

        /// <summary>
        /// Load the years found in the cache folder
        /// </summary>
        private void addButtons()
        {
            // With no cache folder there is nothing to list, and isloading is left untouched.
            if (!Directory.Exists(videofolder))
                return;
            // A cascade already running owns the lists; starting another would clear them under
            // it.
            if (isloading)
                return;
            isloading=true;
            DirectoryInfo folder = new DirectoryInfo(videofolder);
            //加载年
            DirectoryInfo[] folders = folder.GetDirectories();
            // A year is compared only with the previous folder's year, so the folders of one year
            // must come one after another. A later folder of an earlier year would add that year
            // again.
            string yearold="";
            comYear.Items.Clear();
            lstlistview.Clear();
            // With no day folders, LoadPreviews runs directly on an empty displayList. Its last UI
            // step clears isloading and reports that there are no records.
            if (folders.Length == 0)
            {
                LoadPreviews();
                return;
            }

            // Only the folder-name loop runs on the pool thread; the control updates happen in the
            // callback.
            ThreadPool.QueueUserWorkItem(obj =>
           {
               for (int i = 0; i < folders.Length; i++)
               {
                   // grabs and thumbs sit beside the day folders and are not days.
                   if (folders[i].Name != "grabs" && folders[i].Name != "thumbs")
                   {
                       string[] year = folders[i].Name.Split('-');
                       if (yearold != year[0])
                       {
                           lstlistview.Add(year[0]);
                           yearold = year[0];
                       }
                   }
               }
               mUISync.Execute(() =>
               {
                   foreach (var item in lstlistview)
                   {
                       comYear.Items.Add(item);
                   }

                   // The flag is cleared before the selection is set.
                   // comYear_SelectedIndexChanged, raised by that assignment, is therefore not
                   // rejected and continues the cascade.
                   if (isloading)
                       isloading = false;
                   // Selects the last year, which is the newest when the folders are in order; the
                   // index is -1 when no year was found.
                   comYear.SelectedIndex = comYear.Items.Count - 1;
               });
           });
        }

        /// <summary>
        /// Lists the months of the chosen year from the same folder names and selects the last one,
        /// which raises comMouth_SelectedIndexChanged.
        /// </summary>
        private void comYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading)
                return;
            isloading=true;
            //加载月
            DirectoryInfo folder = new DirectoryInfo(videofolder);
            DirectoryInfo[] folders = folder.GetDirectories();
            string monthold = "";
            comMouth.Items.Clear();
            // Read on the UI thread, because the pool thread compares folder names against it.
            yearselect=comYear.SelectedItem.ToString();

            lstlistview.Clear();
            ThreadPool.QueueUserWorkItem(obj =>
            {
                for (int i = 0; i < folders.Length; i++)
                {
                    if (folders[i].Name != "grabs" && folders[i].Name != "thumbs")
                    {
                        string[] month = folders[i].Name.Split('-');
                        // Months are deduplicated only against the previous folder, as years are.
                        if (month[0] == yearselect && monthold != month[1])
                        {
                            lstlistview.Add(month[1]);
                            monthold = month[1];
                        }
                    }
                }
                mUISync.Execute(() =>
                {
                    foreach (var item in lstlistview)
                    {
                        comMouth.Items.Add(item);
                    }
                    if (isloading)
                        isloading = false;
                    comMouth.SelectedIndex = comMouth.Items.Count - 1;
                });
            });
        }

        /// <summary>
        /// Lists the days of the chosen year and month and selects the last one, which raises
        /// comDay_SelectedIndexChanged.
        /// </summary>
        private void comMouth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading)
                return;
            isloading=true;
            //加载日
            DirectoryInfo folder = new DirectoryInfo(videofolder);
            DirectoryInfo[] folders = folder.GetDirectories();
            string dayold = "";
            comDay.Items.Clear();
            monthselect=comMouth.SelectedItem.ToString();
            lstlistview.Clear();

            ThreadPool.QueueUserWorkItem(obj =>
            {
                for (int i = 0; i < folders.Length; i++)
                {
                    if (folders[i].Name != "grabs" && folders[i].Name != "thumbs")
                    {
                        string[] day = folders[i].Name.Split('-');
                        if (day[0] == yearselect && day[1] == monthselect && dayold != day[2])
                        {
                            lstlistview.Add(day[2]);
                            dayold= day[2];
                        }
                    }
                }
                mUISync.Execute(() =>
                {
                    foreach (var item in lstlistview)
                    {
                        comDay.Items.Add(item);
                    }
                    if (isloading)
                        isloading = false;
                    comDay.SelectedIndex = comDay.Items.Count - 1;
                });
            });


        }

        /// <summary>
        /// Builds a day strip of up to five items around the chosen day, then selects that day,
        /// which raises listView1_SelectedIndexChanged to load it.
        /// </summary>
        private void comDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading)
                return;
            isloading = true;
            //加载日期列表
            DirectoryInfo folder = new DirectoryInfo(videofolder);
            DirectoryInfo[] folders = folder.GetDirectories();
            dayselect = comDay.SelectedItem.ToString();
            // If the strip's selected item already reads the chosen MM/dd, the day is already
            // loaded. The handler then releases the flag and stops without rebuilding.
            if (listView1.Items.Count > 0)
            {
                if (monthselect + "/" + dayselect == listView1.SelectedItems[0].Text)
                {
                    isloading = false;
                    return;
                }
            }
            listView1.Items.Clear();
            lstDay.Clear();
            // Index of the chosen day within lstDay; it stays 0 if the day is not found.
            int selectnum = 0;
            iOld = -1;
            lstlistview.Clear();
            ThreadPool.QueueUserWorkItem(obj =>
            {
                //0-5天
                for (int i = 0; i < folders.Length; i++)
                {
                    if (folders[i].Name != "grabs" && folders[i].Name != "thumbs")
                    {
                        string[] monthday = folders[i].Name.Split('-');
                        if (monthday[0] == yearselect)
                        {
                            lstDay.Add(monthday[1] + "/" + monthday[2]);
                            if (monthselect + "/" + dayselect == monthday[1] + "/" + monthday[2])
                            {
                                selectnum = lstDay.Count - 1;
                            }
                        }
                    }
                }
                int listday = 0;

                // With five or fewer days, all are shown. Otherwise the window is the first five,
                // the last five, or the chosen day with two on either side. Example with 10 days:
                // index 6 gives 10-6=4, so the window is 4..8 and listday is 2. Index 8 gives
                // 10-8=2, so the window is 5..9 and listday is 3. Index 3 gives the first five,
                // with listday 3.
                if (lstDay.Count <= 5)
                {
                    for (int i = 0; i < lstDay.Count; i++)
                    {
                        lstlistview.Add(lstDay[i]);
                        if (monthselect + "/" + dayselect == lstDay[i])
                        {
                            listday = i;
                        }
                    }
                }
                else if (selectnum <= 3)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        lstlistview.Add(lstDay[i]);
                        if (monthselect + "/" + dayselect == lstDay[i])
                        {
                            listday = i;
                        }
                    }
                }
                else if (lstDay.Count - selectnum <= 3)
                {
                    for (int i = lstDay.Count - 5; i < lstDay.Count; i++)
                    {
                        lstlistview.Add(lstDay[i]);
                        if (monthselect + "/" + dayselect == lstDay[i])
                        {
                            // listday is the chosen day's position inside the window, which is the
                            // index to select in listView1.
                            listday = i - (lstDay.Count - 5);
                        }
                    }
                }
                else
                {
                    for (int i = selectnum - 2; i < selectnum + 3; i++)
                    {
                        lstlistview.Add(lstDay[i]);
                        if (monthselect + "/" + dayselect == lstDay[i])
                        {
                            listday = i - (selectnum - 2);
                        }
                    }
                }
                mUISync.Execute(() =>
                {
                    foreach (var item in lstlistview)
                    {
                        listView1.Items.Add(item);
                    }
                    if (isloading)
                        isloading = false;
                    // The item is selected after isloading is cleared, so
                    // listView1_SelectedIndexChanged runs and loads that day.
                    listView1.Items[listday].Selected = true;
                });
            });
        }

        /// <summary>
        /// Hover highlight: every row except the selected one turns white, then the hovered row
        /// turns blue. Nothing is reset while no row is selected.
        /// </summary>
        private void listView1_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            foreach (ListViewItem lv in listView1.Items)
            {
                if (listView1.SelectedItems.Count!=0&&lv != listView1.SelectedItems[0])
                {
                    lv.BackColor = Color.White;
                }
            }
            e.Item.BackColor = Color.DodgerBlue;
        }

        /// <summary>
        /// Clears the hover colour from rows other than the selected one as the mouse moves.
        /// </summary>
        private void listView1_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (ListViewItem lv1 in listView1.Items)
            {
                if (listView1.SelectedItems.Count != 0 && lv1 != listView1.SelectedItems[0])
                {
                    lv1.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// A left click on empty space would leave the strip with no selection, so the focused row
        /// is reselected and a day stays selected.
        /// </summary>
        private void listView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (listView1.SelectedItems.Count <= 0 && listView1.FocusedItem != null)
                {
                    if (listView1.GetItemAt(e.X, e.Y) == null)
                    {
                        listView1.FocusedItem.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// The hour list uses the same hover, move and click handling as the day strip.
        /// </summary>
        private void listView2_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            foreach (ListViewItem lv in listView2.Items)
            {
                if (listView2.SelectedItems.Count != 0 && lv != listView2.SelectedItems[0])
                {
                    lv.BackColor = Color.White;
                }
            }
            e.Item.BackColor = Color.DodgerBlue;
        }

        private void listView2_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (ListViewItem lv1 in listView2.Items)
            {
                if (listView2.SelectedItems.Count != 0 && lv1 != listView2.SelectedItems[0])
                {
                    lv1.BackColor = Color.White;
                }
            }
        }

        private void listView2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (listView2.SelectedItems.Count <= 0 && listView2.FocusedItem != null)
                {
                    if (listView2.GetItemAt(e.X, e.Y) == null)
                    {
                        listView2.FocusedItem.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Owner-draws a day strip row. The text is centred in a 22-pixel-high band: white for the
        /// loaded day, whose background is blue, and the item's own colour otherwise.
        /// </summary>
        private void listday_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Center; //水平线
            sf.LineAlignment = StringAlignment.Center; //垂直线
            RectangleF rf = new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 22);
            if (daylistselect == e.Item.Text)
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(Color.White), rf, sf);
            }
            else
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(e.Item.ForeColor), rf, sf);
            }
        }

        /// <summary>
        /// Owner-draws an hour row. The text is centred in a 50-pixel-wide band, the fixed width of
        /// listView2, and drawn white for the selected hour.
        /// </summary>
        private void listhour_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Center; //水平线
            sf.LineAlignment = StringAlignment.Center; //垂直线
            RectangleF rf = new RectangleF(e.Bounds.X, e.Bounds.Y, 50, e.Bounds.Height);
            if (hourlistselect == e.Item.Text)
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(Color.White), rf, sf);
            }
            else
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(e.Item.ForeColor), rf, sf);
            }
        }

        /// <summary>
        /// Loads the clicked day. It highlights the row, moves the month and day combos to match,
        /// and scans the day's folder on a pool thread into lst. It then fills listView2 with one
        /// label per hour in which a clip starts.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reselecting the highlighted day, or losing the selection, does nothing.
            if (listView1.SelectedItems.Count == 0 || iOld == listView1.SelectedIndices[0])
                return;
            if (isloading)
                return;
            isloading = true;

            if (listView1.SelectedIndices.Count > 0)
            {
                // iOld remembers the highlighted row, so that only the previous row is turned back
                // to white.
                if (iOld == -1)
                {
                    listView1.Items[listView1.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                    iOld = listView1.SelectedIndices[0];
                }
                else if (listView1.SelectedIndices[0] != iOld)
                {
                    listView1.Items[listView1.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                    listView1.Items[iOld].BackColor = Color.White;
                    iOld = listView1.SelectedIndices[0];
                }
            }
            else
            {
                listView1.Items[iOld].BackColor = Color.FromArgb(239, 248, 250);
                iOld = -1;
            }
            // The combo indices are set while isloading is true. Their handlers return at once, so
            // only the displayed month and day change and the strip is not rebuilt.
            if (comMouth.SelectedItem.ToString() + "/" + comDay.SelectedItem.ToString()!=listView1.SelectedItems[0].Text)
            {
                string[] monthDay = listView1.SelectedItems[0].Text.Split('/');
                for (int i = 0; i < comMouth.Items.Count; i++)
                {
                    if (monthDay[0] == comMouth.Items[i].ToString())
                    {
                        comMouth.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < comDay.Items.Count; i++)
                {
                    if (monthDay[1] == comDay.Items[i].ToString())
                    {
                        comDay.SelectedIndex = i;
                        break;
                    }
                }
            }

            lst.Clear();
            lstvideolength.Clear();
            int Hour = 0;
            lstlistview.Clear();
            listView2.Items.Clear();

            int selectedindex = listView1.SelectedIndices[0];
            // Captured on the UI thread for the pool-thread scan and the hour labels.
            daylistselect = listView1.SelectedItems[0].Text;
            ThreadPool.QueueUserWorkItem(obj =>
            {

                string[] monthday = daylistselect.Split('/');

                string daylogFolder = yearselect + "-" + monthday[0] + "-" + monthday[1];
                LogUtil.LogInfo("videofolder path: "+videofolder + daylogFolder + @"\");
                DirectoryInfo direct = new DirectoryInfo(videofolder + daylogFolder + @"\");
                DirectoryInfo[] fold = direct.GetDirectories();
                // A day folder that has subfolders is treated as an image source, and the files of
                // each subfolder, one level deep, are collected. Otherwise the day folder's own
                // files are the videos, skipping empty files and names containing _no.
                if (fold.Length > 0)
                {
                    //图片源
                    foreach (var folder in fold)
                    {
                        foreach (var file in folder.GetFiles())
                        {
                            lst.Add(file);
                        }
                    }
                }
                else
                {
                    //视频源
                    FileInfo[] files = direct.GetFiles();
                    foreach (var file in files)
                    {
                        if (file.Length > 0 && !file.Name.Contains("_no"))
                        {
                            lst.Add(file);
                        }
                    }
                }

                // Sorted by LastWriteTime, then deduplicated by name. GroupBy keeps the groups in
                // first-seen order and First takes the earliest write, so the sort order survives.
                lst.Sort((f1, f2) => f1.LastWriteTime.CompareTo(f2.LastWriteTime));
                lst = lst.GroupBy(c => c.Name).Select(c => c.First()).ToList();
                mUISync.Execute(() =>
                    {
                        try
                        {
                            foreach (var file in lst)
                            {
                                // Clip length used to derive a start time. It is 1 second per
                                // image; otherwise it is the MaxRecordtime of the local recorder
                                // when local recording is allowed, else of the main recorder.
                                if (thumbFolder == null)
                                {
                                    length = 1;
                                }
                                else
                                {
                                    if (cw.Camobject.detector.allowlocalrecord)
                                    {
                                        length = cw.Camobject.localRecorder.MaxRecordtime;
                                    }
                                    else
                                    {
                                        length = cw.Camobject.recorder.MaxRecordtime;
                                    }
                                }
                                // Added for every file, so lstvideolength stays index-aligned with
                                // lst.
                                lstvideolength.Add(length);

                                // The start hour is LastWriteTime minus the clip length. Example:
                                // written at 14:05:30 with length 600, a clip starts at 13:55:30,
                                // hour 13, label 01 PM. Hour 0 gives 12 AM and hour 12 gives 12
                                // PM, because hh is the 12-hour clock.
                                int hour = file.LastWriteTime.AddSeconds(-length).Hour;
                                // Only clips that start on the selected day produce labels; a clip
                                // started before midnight adds no label here.
                                if ((file.LastWriteTime.AddSeconds(-length).ToString("MM") + "/" + file.LastWriteTime.AddSeconds(-length).ToString("dd")) == daylistselect)
                                {
                                    if (lstlistview.Count == 0)
                                    {
                                        if (file.LastWriteTime.AddSeconds(-length).Hour >= 12)
                                        {
                                            lstlistview.Add(file.LastWriteTime.AddSeconds(-length).ToString("hh") + " PM");
                                        }
                                        else
                                        {
                                            lstlistview.Add(file.LastWriteTime.AddSeconds(-length).ToString("hh") + " AM");
                                        }
                                        Hour = hour;
                                    }
                                    else
                                    {
                                        // lst is in write-time order, so comparing with the
                                        // previous label's hour is enough to add each hour once.
                                        if (Hour != hour)
                                        {
                                            if (hour >= 12)
                                            {
                                                lstlistview.Add(file.LastWriteTime.AddSeconds(-length).ToString("hh") + " PM");
                                            }
                                            else
                                            {
                                                lstlistview.Add(file.LastWriteTime.AddSeconds(-length).ToString("hh") + " AM");
                                            }
                                            Hour = hour;
                                        }
                                    }
                                }
                            }

                            Oldhour = -1;

                            if (lstlistview.Count > 0)
                            {
                                foreach (var item in lstlistview)
                                {
                                    listView2.Items.Add(item);
                                }
                                if (isloading)
                                    isloading = false;
                                // After a day change from playback the first hour is selected,
                                // otherwise the last. The selection raises
                                // listView2_SelectedIndexChanged.
                                if (playnextday)
                                {
                                    listView2.Items[0].Selected = true;
                                }
                                else
                                    listView2.Items[listView2.Items.Count - 1].Selected = true;
                            }
                            else
                            {
                                // A day with no clips clears the tiles and releases the flag, and
                                // no hour step follows.
                                largIconListView1.Items.Clear();
                                if (isloading)
                                    isloading = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogInfo(ex.Message);
                        }

                    });
            });

        }

        /// <summary>
        /// Loads the clicked hour. On a pool thread it builds lstDisplay and displayList from lst
        /// and refreshes lstHourcount, then passes displayList to LoadPreviews, whose last UI step
        /// clears isloading.
        /// </summary>
        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView2.SelectedItems.Count == 0 || Oldhour==listView2.SelectedIndices[0])
                return;
            if (isloading)
                return;
            isloading = true;

            if (listView2.SelectedIndices.Count > 0)
            {
                if (Oldhour == -1)
                {
                    listView2.Items[listView2.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                    Oldhour = listView2.SelectedIndices[0];
                }
                else if (listView2.SelectedIndices[0] != Oldhour)
                {
                    listView2.Items[listView2.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                    listView2.Items[Oldhour].BackColor = Color.White;
                    Oldhour = listView2.SelectedIndices[0];
                }
            }
            else
            {
                listView2.Items[Oldhour].BackColor = Color.White;
                Oldhour = -1;
            }

            listView2.Focus();

            string selecthour = listView2.SelectedItems[0].Text;
            hourlistselect = listView2.SelectedItems[0].Text;
            displayList.Clear();
            bool isselecttime = false;

            largIconListView1.Items.Clear();
            ThreadPool.QueueUserWorkItem(obj =>
            {
                DateTime time;
                // After a timeline jump, lstDisplay already holds the queue from the jump point
                // and is kept.
                if (!ischangevideo)
                {
                    lstDisplay.Clear();
                    for (int a = 0; a < lst.Count; a++)
                    {
                        // Once the first clip of the selected hour is found, every later file is
                        // queued too, so playback continues into the following hours.
                        if (isselecttime)
                        {
                            lstDisplay.Add(lst[a].FullName);
                        }
                        else
                        {
                            string sel = "";
                            // The label is built the same way as the hour list's labels, so a text
                            // comparison is enough.
                            time = lst[a].LastWriteTime.AddSeconds(-lstvideolength[a]);
                            if (time.Hour >= 12)
                            {
                                time = lst[a].LastWriteTime.AddSeconds(-lstvideolength[a]);
                                sel = time.ToString("hh") + " PM";
                            }
                            else
                            {
                                time = lst[a].LastWriteTime.AddSeconds(-lstvideolength[a]);
                                sel = time.ToString("hh") + " AM";
                            }
                            if (sel == selecthour)
                            {
                                lstDisplay.Add(lst[a].FullName);
                                isselecttime = true;
                            }
                        }
                    }
                }

                for (int i = 0; i < lst.Count; i++)
                {
                    int hour = lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]).Hour;
                    // displayList receives only the clips that start on the selected day and in
                    // the selected hour; these become the tiles.
                    if ((lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]).ToString("MM") + "/" + lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]).ToString("dd")) == daylistselect)
                    {
                        string selecthour1;
                        time = lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]);
                        if (time.Hour >= 12)
                        {
                            time = lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]);
                            selecthour1 = time.ToString("hh") + " PM";
                        }
                        else
                        {
                            time = lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]);
                            selecthour1 = time.ToString("hh") + " AM";
                        }

                        if (selecthour1 == selecthour)
                        {
                            displayList.Add(lst[i]);
                        }
                    }
                }

                mUISync.Execute(() =>
                {
                    // GetVideocount reads listView2's selection, so it runs in a UI callback;
                    // LoadPreviews continues on the pool thread.
                    GetVideocount();
                });
                LoadPreviews();

            });
        }


        /// <summary>
        /// Shows the label's Content as a tooltip for one second and keeps it as the label's hover
        /// tooltip.
        /// </summary>
        private void ct_Enter(object sender, EventArgs e)
        {
            ControlTabLabel ctl = sender as ControlTabLabel;
            if (ctl != null)
            {
                string info = ctl.Content;

                toolTip1.Show(info, ctl, 1000);
                toolTip1.SetToolTip(ctl, info);
            }
        }

        /// <summary>
        /// Reads the clicked control's Tag as a number, with 0 as the fallback.
        /// </summary>
        private void btnDay_Click(object sender, EventArgs e)
        {
            Control ctl = sender as Control;
            int n = StringUtil.StrToInt(ctl.Tag, 0);
        }

        #endregion

        /// <summary>
        /// Reload local folder
        /// </summary>
        private void reload()
        {
            // Resetting Oldhour makes the hour handler treat the current hour as new instead of
            // returning on a reselection. The tiles are rebuilt, for example after a delete.
            this.Text = "History records of " + cw.Camobject.name;
            Oldhour = -1;
            listView2_SelectedIndexChanged(listView2, EventArgs.Empty);
        }

        #region Methods 
        /// <summary>
        /// Load media items preview in current day
        /// </summary>
        public void LoadPreviews()
        {
            if (loadthread != null)
                loadthread.Abort();

            if (!Directory.Exists(videofolder))
                return;

            // Tiles are built from displayList, which the caller fills first; it is empty when
            // addButtons finds no day folders.
            loadFilesFile();

            //LargIconListView有自定义里，就不需要
            if (!largIconListView1.OwnerDraw)
            {
                largIconListView1.LargeImageList.Images.Clear();
                largIconListView1.LargeImageList.ImageSize = new Size(60, 45);
            }
            directory = videofolder + dateSelected.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Turns each file of displayList into a tile. SubItems[1] is the picture to show,
        /// SubItems[2] the media path matched against lstDisplay, and SubItems[3] the start time
        /// label. Tiles are added one by one through mUISync.Execute, and a final callback releases
        /// isloading and reports an empty result.
        /// </summary>
        private void loadFilesFile()
        {
            bool hasrecords = false;
            string dir = videofolder;
            string thumbDir = thumbFolder;


            // Sorted by CreationTime and deduplicated by name before the tiles are numbered.
            displayList.Sort((f1, f2) => f1.CreationTime.CompareTo(f2.CreationTime));
            displayList = displayList.GroupBy(c => c.Name).Select(c => c.First()).ToList();
            for (int i = 0; i < displayList.Count; i++)
            {
                try
                {
                    FileInfo file = displayList[i];


                    string[] name;
                    string name1;
                    // The time is the last underscore-separated part of the name, or the part
                    // before it when the name contains _no. Example: a_b_14-05-30.mp4 yields
                    // 14-05-30.mp4.
                    name = file.Name.Split('_');
                    if (file.Name.Contains("_no"))
                    {
                        name1 = name[name.Length - 2];
                    }
                    else
                    {
                        name1 = name[name.Length - 1];
                    }
                    string path = file.FullName;
                    if (!File.Exists(path))
                        continue;
                    // A file name contains no backslash, so index is -1 and the substrings below
                    // start at 0.
                    int index = name1.LastIndexOf('\\');
                    hasrecords = true;

                    // Image mode: the extension is cut at .mp4 or .jpg and dashes become colons,
                    // so 14-05-30.jpg is labelled 14:05:30. The image is both the picture and the
                    // media path.
                    if (thumbDir == null)
                    {
                        int endA = name1.IndexOf(".mp4");
                        if (endA == -1)
                            endA = name1.IndexOf(".jpg");
                        //Video
                        name1 = name1.Substring(index + 1, endA - index - 1);
                        name1 = name1.Replace("-", ":");//不支持”-“
                        ListViewItem lvi = new ListViewItem();

                        lvi.SubItems.Add(path);
                        lvi.SubItems.Add(path);
                        lvi.SubItems.Add(name1);
                        // ImageIndex numbers the tiles in the order they are created.
                        lvi.ImageIndex = largIconListView1.Items.Count;

                        mUISync.Execute(() =>
                        {
                            largIconListView1.Items.Add(lvi);
                            // After a timeline jump, the tile whose media path heads lstDisplay is
                            // selected and the flag is cleared. Otherwise the first tile is
                            // selected, which shows its still in the player.
                            if (ischangevideo)
                            {
                                if (lvi.SubItems[2].Text == lstDisplay[0])
                                {
                                    largIconListView1.Items[largIconListView1.Items.Count - 1].Selected = true;
                                    ischangevideo = false;
                                }
                            }

                            if (largIconListView1.SelectedItems.Count == 0)
                            {
                                largIconListView1.Items[0].Selected = true;
                            }
                            // A pending day change starts playback from the selected tile. The
                            // flag is then cleared, so only the first tile added triggers it.
                            if (playnextday)
                            {
                                PlayNextDay();
                            }
                            playnextday = false;
                        });
                    }
                    else
                    {
                        // Video mode: the extension is cut at .mp4 or .wmv, dashes become colons,
                        // and the result is parsed and shown as HH:mm. For example, 14-05-30.mp4
                        // becomes 14:05.
                        if (name1.Contains("."))
                        {
                            int endA = name1.IndexOf(".mp4");
                            if (endA == -1)
                                endA = name1.IndexOf(".wmv");
                            name1 = name1.Substring(index + 1, endA - index - 1);
                        }
                        name1 = name1.Replace("-", ":");//不支持”-“
                        name1 = StringUtil.StrToDate(name1).ToString("HH:mm");
                        // An empty file is opened and closed once with VideoFileReader. Any error
                        // is only logged, and the file gets no tile below.
                        if (file.Length == 0)
                        {
                            try
                            {
                                VideoFileReader vf = new VideoFileReader();
                                vf.Open(path, 0, 0);
                                vf.Close();
                                vf.Dispose();
                            }
                            catch (Exception e)
                            {
                                LogUtil.LogError(e);
                            }
                        }
                        //LargIconListView一行一行的缩略图
                        ListViewItem lvi = new ListViewItem();

                        //设置缩略图位置
                        string str = path.Replace(videofolder, thumbDir).Replace(".mp4", ".jpg").Replace(".wmv", ".jpg");
                        // The thumbnail path mirrors the video path under thumbFolder with a .jpg
                        // extension. When that file is missing, a nearby thumbnail in the same
                        // folder is used instead.
                        if (!File.Exists(str))
                        {
                            List<FileInfo> lstfileinfo = new List<FileInfo>();
                            // This changes the process's current directory to the thumbnail
                            // folder.
                            Directory.SetCurrentDirectory(Directory.GetParent(str).FullName);
                            DirectoryInfo TheFolder = new DirectoryInfo(Directory.GetCurrentDirectory());
                            FileInfo[] filess = TheFolder.GetFiles();
                            if (filess.Length > 0)
                            {
                                foreach (FileInfo NextFile in filess)
                                {
                                    // Any thumbnail created 0 to 10 minutes after the video is
                                    // taken, with the last one in folder order winning.
                                    if (NextFile.CreationTime-file.CreationTime>= TimeSpan.FromMinutes(0) && NextFile.CreationTime - file.CreationTime <=TimeSpan.FromMinutes(10))
                                    {
                                        str = NextFile.FullName;
                                    }
                                    lstfileinfo.Add(NextFile);
                                }

                                int ifileindex = 0;
                                // Every file was added to lstfileinfo, so this branch always runs
                                // and replaces that pick. After sorting by CreationTime it takes
                                // the first thumbnail created at or after the video, or the newest
                                // one when there is none.
                                if (filess.Length == lstfileinfo.Count)
                                {
                                    lstfileinfo.Sort((f1, f2) => f1.CreationTime.CompareTo(f2.CreationTime));
                                    for (int j = 0; j < lstfileinfo.Count; j++)
                                    {
                                        if (lstfileinfo[j].CreationTime >= file.CreationTime)
                                        {
                                            ifileindex = j;
                                            break;
                                        }
                                        ifileindex = j;
                                    }

                                    str = lstfileinfo[ifileindex].FullName;
                                }
                            }
                        }
                        // Zero-length files get no tile. The picture is the thumbnail path found
                        // above.
                        if (file.Length > 0 && !name1.Contains("_no"))
                        {
                            lvi.SubItems.Add(str);
                            lvi.SubItems.Add(path);
                            lvi.SubItems.Add(name1);
                            lvi.ImageIndex = largIconListView1.Items.Count;

                            mUISync.Execute(() =>
                            {
                                largIconListView1.Items.Add(lvi);
                                if (ischangevideo)
                                {
                                    if (lvi.SubItems[2].Text == lstDisplay[0])
                                    {
                                        largIconListView1.Items[largIconListView1.Items.Count - 1].Selected = true;
                                        ischangevideo = false;
                                    }
                                }
                                if (largIconListView1.SelectedItems.Count == 0)
                                {
                                    largIconListView1.Items[0].Selected = true;
                                }
                                if (playnextday)
                                {
                                    PlayNextDay();
                                }
                                playnextday = false;

                            });
                        }

                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
            // Saves the camera's file list after the tile callbacks are queued.
            cw.SaveFileList();

            // Final callback, queued after the tile callbacks. It releases the cascade and, when
            // no usable file was found, shows one of two messages depending on whether
            // dateSelected is before today.
            mUISync.Execute(() =>
            {
                if (isloading)
                    isloading = false;
                if (!hasrecords)
                {
                    if (dateSelected < DateTime.Now.Date)
                        MessageBoxGalriTra.Show(this, AppResource.NoearlyRecords);
                    else
                        MessageBoxGalriTra.Show(this, AppResource.NoRecords);
                }
                selectListView();
            });
            // Cleared so that the next hour starts from an empty list. The tile callbacks hold
            // their own items, not this list.
            displayList.Clear();
        }

        /// <summary>
        /// Loads the tile's picture from SubItems[1].
        /// </summary>
        private Bitmap getbitmap(ListViewItem item)
        {
            return getbitmap(item.SubItems[1].Text);
        }

        /// <summary>
        /// Returns the image at imgpath, falling back to WebServerRoot\notfound.jpg under the app
        /// path. Load errors are swallowed, so it returns null when both fail.
        /// </summary>
        private Bitmap getbitmap(string imgpath)
        {
            Bitmap img = null;
            try
            {
                if (File.Exists(imgpath))
                {
                    img = new Bitmap(imgpath);
                }
            }
            catch
            {

            }
            if (img == null)
            {
                try
                {
                    img = new Bitmap(Program.AppPath + @"WebServerRoot\notfound.jpg");
                }
                catch
                {

                }
            }
            return img;
        }

        #endregion

        /// <summary>
        /// listView1 is cleared first, so comDay's shortcut for an already shown day cannot skip
        /// the rebuild and the whole cascade runs again from the years.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            listView1.Items.Clear();
            listView2.Items.Clear();
            largIconListView1.Items.Clear();
            addButtons();
        }

        private void btnSelectall_Click(object sender, EventArgs e)
        {
            selectAll();
        }

        /// <summary>
        /// Select-all applies only while the tile list has focus.
        /// </summary>
        private void selectAll()
        {
            if (largIconListView1.Focused)
                largIconListView1.SelectAllItem();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedMedia();
        }

        /// <summary>
        /// Deletes the selected tiles' files after confirmation, then reloads the hour.
        /// </summary>
        private void DeleteSelectedMedia()
        {
            selectListView();

            if (largIconListView1.SelectedItems.Count > 0)
            {
                if (MessageBoxGalriTra.Show(this, AppResource.AreyousureDeleteVideos, "", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    // In image mode SubItems[1] is the image itself. In video mode SubItems[1] is
                    // the thumbnail and SubItems[2] the video, so both are deleted.
                    if (thumbFolder == null)
                    {
                        foreach (ListViewItem item in largIconListView1.SelectedItems)
                        {
                            //主要图片
                            FileOperations.Delete(item.SubItems[1].Text);
                        }
                        reload();
                    }
                    else
                    {
                        foreach (ListViewItem item in largIconListView1.SelectedItems)
                        {
                            //主要视频
                            FileOperations.Delete(item.SubItems[1].Text);
                            FileOperations.Delete(item.SubItems[2].Text);
                        }
                        reload();
                    }
                }
            }
            else
            {
                MessageBoxGalriTra.Show(this, AppResource.PleaseSelectOneVideo);
            }
            selectListView();
        }


        /// <summary>
        /// Escape brings back the player controls hidden by a click in full screen, using the same
        /// steps as the show branch of MouseLeftButtonDown.
        /// </summary>
        private void FormHistory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (controlWPFPlayer1.ishide)
                {
                    controlWPFPlayer1.videoset.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.btnFullScreen.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.btnShare.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.txtTime.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.RulerCanvas.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.LineCanvas.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.PointCanvas.Visibility = System.Windows.Visibility.Visible;
                    //关闭打开
                    if (controlWPFPlayer1.btnClose.ImageSource.Contains("Open"))
                    {
                        // An Open image on btnClose means the left lists are collapsed, so the
                        // video gets its margins back and the button is shown again.
                        controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(20, 0, 20, 80);
                        controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Visible;
                    }
                    controlWPFPlayer1.ishide = false;
                }
            }
        }

        #region Property

        /// <summary>
        /// Proxies the player's path list, so setting it replaces what StartPlay plays.
        /// </summary>
        private List<string> PlayList
        {
            get
            {
                return controlWPFPlayer1.ListVideoPaths;
            }
            set
            {
                controlWPFPlayer1.ListVideoPaths = value;
            }
        }

        public int StartIndex { get; set; }
        #endregion
        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            // daylistselect is null until a day has been loaded.
            if (daylistselect == null)
            {
                MessageBoxGalriTra.Show(this, "The folder is not exist.");
                return;
            }
            string[] monthday = daylistselect.Split('/');

            string daylogFolder = yearselect + "-" + monthday[0] + "-" + monthday[1];
            if (!Directory.Exists(videofolder + daylogFolder))
            {
                MessageBoxGalriTra.Show(this, "The folder is not exist.");
                return;
            }
            BrowserUtil.OpenFolderByIE(videofolder + daylogFolder);
        }

        /// <summary>
        /// Plays lstvideos from startindex in the embedded player, after stopping current playback
        /// and sizing the player to its host.
        /// </summary>
        private void playList(List<string> lstvideos, bool continousplay = false, int startindex = 0)
        {
            try
            {
                if (controlWPFPlayer1 != null)
                    controlWPFPlayer1.StopPlayer();

                controlWPFPlayer1.Width = elementHost1.Width;
                controlWPFPlayer1.Height = elementHost1.Height;
                // Each handler is removed before it is added, so repeated calls leave one
                // subscription each and every event fires once.
                controlWPFPlayer1.TimeLineChange -= controlWPFPlayer1_TimeLineChange;
                controlWPFPlayer1.TimeLineChange += controlWPFPlayer1_TimeLineChange;
                controlWPFPlayer1.VideoHourChange -= PlayTimeChange;
                controlWPFPlayer1.VideoHourChange += PlayTimeChange;
                controlWPFPlayer1.VideoDayChange -= PlayDayChange;
                controlWPFPlayer1.VideoDayChange += PlayDayChange;
                controlWPFPlayer1.pb.MouseDown -= MouseLeftButtonDown;
                controlWPFPlayer1.pb.MouseDown += MouseLeftButtonDown;

                PlayList = lstvideos;
                // Only continuous play sets CameraControl.
                if (continousplay)
                    this.CameraControl = CameraWindow;
                this.StartIndex = startindex;
                StartPlay();

            }
            catch (Exception ex)
            {
                MessageBoxGalriTra.Show(this, ex.Message);
            }
        }


        /// <summary>
        /// In full screen, a left click toggles the player's overlay controls. At normal size,
        /// which the button signals by still showing Resize-to-fullscreen, clicks are ignored.
        /// isclick drops clicks that arrive while a toggle is running.
        /// </summary>
        private void MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            if (controlWPFPlayer1.btnFullScreen.NormalImage.Contains("Resize-to-fullscreen"))
            {
                return;
            }
            if (controlWPFPlayer1.isclick)
            {
                return;
            }
            if (e.Button==MouseButtons.Left)
            {
                controlWPFPlayer1.isclick = true;
                if (controlWPFPlayer1.ishide)
                {
                    controlWPFPlayer1.videoset.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.btnFullScreen.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.btnShare.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.txtTime.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.RulerCanvas.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.LineCanvas.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.PointCanvas.Visibility = System.Windows.Visibility.Visible;
                    //关闭打开
                    if (controlWPFPlayer1.btnClose.ImageSource.Contains("Open"))
                    {
                        controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(20, 0, 20, 80);
                        controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Visible;
                    }
                    controlWPFPlayer1.ishide = false;
                }
                else
                {
                    controlWPFPlayer1.videoset.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.btnFullScreen.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.btnShare.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.txtTime.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.RulerCanvas.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.LineCanvas.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.PointCanvas.Visibility = System.Windows.Visibility.Collapsed;
                    //关闭打开
                    if (controlWPFPlayer1.btnClose.ImageSource.Contains("Open"))
                    {
                        controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                        controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    controlWPFPlayer1.ishide = true;
                }
                controlWPFPlayer1.isclick = false;
            }
        }


        /// <summary>
        /// Called when the player reaches the end of a day. Selecting the next strip day with
        /// playnextday set makes the cascade select that day's first hour and, when tiles arrive,
        /// call PlayNextDay. On the strip's last day the flag is cleared and nothing loads.
        /// </summary>
        public void PlayDayChange(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices[0] != listView1.Items.Count - 1)
            {
                playnextday = true;

                listView1.Items[listView1.SelectedIndices[0] + 1].Selected = true;
            }
            else
            {
                playnextday = false;
            }
        }

        /// <summary>
        /// Queues lstDisplay from the selected tile's media path to its end and plays it from the
        /// start. Nothing is queued if that path is not in lstDisplay.
        /// </summary>
        public void PlayNextDay()
        {
            List<string> lstplay = new List<string>();
            bool lsitfist = false;
            for (int i = 0; i < lstDisplay.Count; i++)
            {
                if (!lsitfist)
                {
                    if (lstDisplay[i] == largIconListView1.SelectedItems[0].SubItems[2].Text)
                    {
                        lsitfist = true;
                        lstplay.Add(lstDisplay[i]);
                    }
                }
                else
                {
                    lstplay.Add(lstDisplay[i]);
                }
            }
            playList(lstplay, false, 0);
        }
        /// <summary>
        /// Called when the player moves to a clip in another hour. The clip's start, LastWriteTime
        /// minus videolength, moves the year, month and day combos and the hour row to match.
        /// Changing a combo runs its handler, which may rebuild the lists below it, and selecting
        /// the hour row reloads the tiles.
        /// </summary>
        public void PlayTimeChange(object sender, EventArgs e)
        {
            FileInfo file = new FileInfo(controlWPFPlayer1.VideoSource);
            DateTime LASTtime = file.LastWriteTime.AddSeconds(-controlWPFPlayer1.videolength);
            if (LASTtime.Year.ToString() != comYear.SelectedItem.ToString())
            {
                for (int i = 0; i < comYear.Items.Count; i++)
                {
                    if (LASTtime.Year.ToString() == comYear.Items[i].ToString())
                    {
                        comYear.SelectedIndex = i;
                        break;
                    }
                }
            }

            if (LASTtime.ToString("MM") != comMouth.SelectedItem.ToString())
            {
                for (int i = 0; i < comMouth.Items.Count; i++)
                {
                    if (LASTtime.ToString("MM") == comMouth.Items[i].ToString())
                    {
                        comMouth.SelectedIndex = i;
                        break;
                    }
                }
            }

            if (LASTtime.ToString("dd") != comDay.SelectedItem.ToString())
            {
                for (int i = 0; i < comDay.Items.Count; i++)
                {
                    if (LASTtime.ToString("dd") == comDay.Items[i].ToString())
                    {
                        comDay.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (LASTtime.Hour >= 12)
            {
                if (LASTtime.ToString("hh") + " PM" != listView2.SelectedItems[0].Text)
                {
                    for (int i = 0; i < listView2.Items.Count; i++)
                    {
                        if (LASTtime.ToString("hh") + " PM" == listView2.Items[i].Text)
                        {
                            listView2.Items[i].Selected = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (LASTtime.ToString("hh") + " AM" != listView2.SelectedItems[0].Text)
                {
                    for (int i = 0; i < listView2.Items.Count; i++)
                    {
                        if (LASTtime.ToString("hh") + " AM" == listView2.Items[i].Text)
                        {
                            listView2.Items[i].Selected = true;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles a jump on the player's timeline. The origin is 15 minutes before the top of the
        /// selected hour, taken from the first lstHourcount entry with that hour. ChangeSecond is
        /// added, and lstDisplay is refilled from the first clip starting at or after that time to
        /// the end of lst.
        /// </summary>
        public void controlWPFPlayer1_TimeLineChange(object sender, EventArgs e)
        {
            string selectedtime = listView2.SelectedItems[0].Text;
            DateTime time = DateTime.MinValue;
            for (int i = 0; i < lstHourcount.Count; i++)
            {
                // Both suffixes are accepted, so only the two-digit hour is compared.
                if (lstHourcount[i].Videotime.ToString("hh") + " PM" == selectedtime || lstHourcount[i].Videotime.ToString("hh") + " AM" == selectedtime)
                {
                    // Minutes and seconds are removed and 15 more minutes subtracted. Example: a
                    // Videotime of 13:42:10 gives 12:45:00, and with ChangeSecond 1800 the target
                    // becomes 13:15:00.
                    time = lstHourcount[i].Videotime.AddMinutes(-lstHourcount[i].Videotime.Minute-15).AddSeconds(-lstHourcount[i].Videotime.Second);
                    break;
                }
            }

            // With no clip near the selected hour there is no origin, so nothing changes.
            if (time == DateTime.MinValue)
                return;
            time = time.AddSeconds(controlWPFPlayer1.ChangeSecond);
            lstDisplay.Clear();
            bool start = false;
            for (int i = 0; i < lst.Count; i++)
            {
                if (start)
                {
                    lstDisplay.Add(lst[i].FullName);
                }
                else
                {
                    if (lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]) >= time)
                    {
                        lstDisplay.Add(lst[i].FullName);
                        linetime = lst[i].LastWriteTime.AddSeconds(-lstvideolength[i]);
                        start = true;
                    }
                }
            }

            string hour;
            if (linetime.Hour >= 12)
            {
                hour = linetime.ToString("hh") + " PM";
            }
            else
            {
                hour = linetime.ToString("hh") + " AM";
            }

            if (lstDisplay.Count == 0)
                return;
            // Within the same hour, the matching tile is simply selected. Otherwise ischangevideo
            // and changhour are set before the hour row is selected, so the hour handler keeps
            // this lstDisplay and loadFilesFile selects its first clip.
            if (hour == selectedtime)
            {
                for (int i = 0; i < largIconListView1.Items.Count; i++)
                {
                    if (largIconListView1.Items[i].SubItems[2].Text == lstDisplay[0])
                    {
                        largIconListView1.Items[i].Selected = true;
                        break;
                    }
                }
            }
            else
            {
                for (int j = 0; j < listView2.Items.Count; j++)
                {
                    if (listView2.Items[j].Text == hour)
                    {
                        changhour = hour;
                        ischangevideo = true;
                        listView2.Items[j].Selected = true;
                        break;
                    }
                }
            }

            // Playback starts at the first queued clip.
            playList(lstDisplay, false, 0);
        }
        /// <summary>
        /// Full-screen button. From normal size it hides the panels, saves the position and fills
        /// the primary screen. From full screen it restores the panels, the saved position and the
        /// 856 by 642 size, which is the form's minimum size.
        /// </summary>
        public void FormDoubleClick(object sender, EventArgs e)
        {
            if (controlWPFPlayer1.btnFullScreen.NormalImage.Contains("Resize-to-fullscreen"))
            {
                
                hidePanels(true);
                this.normallocation = this.Location;
                this.Location = new Point(0, 0);
                this.Width = Screen.PrimaryScreen.Bounds.Width;
                this.Height = Screen.PrimaryScreen.Bounds.Height;
                //小、顶图标
                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-normal");
            }
            else
            {
                hidePanels(false);
                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-fullscreen");
                this.Location = normallocation;
                this.Width = 856;
                this.Height = 642;
            }
        }

        /// <summary>
        /// With isfull true, the lists and panels are shown and the host is anchored on all sides.
        /// With false, they are hidden and the host fills the form.
        /// </summary>
        public void OnFullscreen(bool isfull)
        {
            if (isfull)
            {
                hidePanels(false);
                borderPanel2.Visible = true;
                listView2.Visible = true;
                listView1.Visible = true;
                largIconListView1.Visible = true;
                borderPanel3.Visible = true;
                borderPanel4.Visible = true;
                isfullscreen = false;

                elementHost1.Dock = DockStyle.None;
                elementHost1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            else
            {
                hidePanels(true);
                borderPanel2.Visible = false;
                listView2.Visible = false;
                listView1.Visible = false;
                largIconListView1.Visible = false;
                borderPanel3.Visible = false;
                borderPanel4.Visible = false;
                isfullscreen = true;
                elementHost1.Dock = DockStyle.Fill;
            }
        }

        public CameraWindow CameraControl { get => cameracontrol; set => cameracontrol = value; }
        /// <summary>
        /// Rebuilds lstHourcount with the start times of clips whose start, moved 15 minutes later
        /// or 15 minutes earlier, falls in the selected hour. Example: with 01 PM selected, a clip
        /// starting at 12:50 matches because 13:05 reads 01. The AM or PM suffix comes from the
        /// file's LastWriteTime hour, and this.length is used for every file.
        /// </summary>
        private void GetVideocount()
        {
            string selectedtime;
            // After a timeline jump, changhour, the hour being moved to, is used instead of the
            // row selection.
            if (ischangevideo)
            {
                selectedtime = changhour;
            }
            else
            {
                selectedtime = listView2.SelectedItems[0].Text;
            }
            lstHourcount.Clear();
            foreach (FileInfo file in lst)
            {
                // A new object is made per file. The list is cleared and refilled rather than
                // replaced, so the player's ListVideoCounts, which is this same list, sees the
                // update.
                Videolist videolist = new Videolist();
                int length = this.length;
                videolist.Second = length;
                videolist.Videotime = file.LastWriteTime.AddSeconds(-length);
                if (file.LastWriteTime.Hour >= 12)
                {
                    if (file.LastWriteTime.AddSeconds(-length).AddMinutes(15).ToString("hh") + " PM" == selectedtime ||
                        file.LastWriteTime.AddSeconds(-length).AddMinutes(-15).ToString("hh") + " PM" == selectedtime)
                    {
                        lstHourcount.Add(videolist);
                    }
                }
                else
                {
                    if (file.LastWriteTime.AddSeconds(-length).AddMinutes(15).ToString("hh") + " AM" == selectedtime ||
                        file.LastWriteTime.AddSeconds(-length).AddMinutes(-15).ToString("hh") + " AM" == selectedtime)
                    {
                        lstHourcount.Add(videolist);
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the player at StartIndex of PlayList.
        /// </summary>
        public void StartPlay()
        {
            controlWPFPlayer1.StopPlayer();
            controlWPFPlayer1.StartPlayer(StartIndex);
        }

        /// <summary>
        /// Also wired to the player's start button. Plays lstDisplay from the selected tile's media
        /// path onward.
        /// </summary>
        private void largIconListView1_DoubleClick(object sender, EventArgs e)
        {
            if (largIconListView1.SelectedItems.Count > 0)
            {
                List<string> lstplay = new List<string>();
                bool lsitfist = false;
                for (int i = 0; i < lstDisplay.Count; i++)
                {
                    if (!lsitfist)
                    {
                        if (lstDisplay[i] == largIconListView1.SelectedItems[0].SubItems[2].Text)
                        {
                            lsitfist = true;
                            lstplay.Add(lstDisplay[i]);
                        }
                    }
                    else
                    {
                        lstplay.Add(lstDisplay[i]);
                    }
                }
                playList(lstplay, false, 0);
            }
        }

        /// <summary>
        /// In image mode, opens item num's picture with the shell; in video mode, plays lstDisplay
        /// from that item's media path onward. Some tile must be selected.
        /// </summary>
        private void largIconListView1_Changeplay(int num)
        {
            if (largIconListView1.SelectedItems.Count > 0)
            {
                if (thumbFolder == null)
                {
                    string path = largIconListView1.Items[num].SubItems[1].Text;
                    Process p = new Process();
                    p.StartInfo.FileName = path;
                    p.StartInfo.Arguments = @"rundll32.exe C://WINDOWS//system32//shimgvw.dll,ImageView_Fullscreen";
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    p.Start();
                    p.Dispose();
                }
                else
                {
                    List<string> lstplay = new List<string>();
                    bool lsitfist = false;
                    for (int i = 0; i < lstDisplay.Count; i++)
                    {
                        if (!lsitfist)
                        {
                            if (lstDisplay[i] == largIconListView1.Items[num].SubItems[2].Text)
                            {
                                lsitfist = true;
                                lstplay.Add(lstDisplay[i]);
                            }
                        }
                        else
                        {
                            lstplay.Add(lstDisplay[i]);
                        }
                    }
                    playList(lstplay, false, 0);
                }
            }
        }

        /// <summary>
        /// Shows the selected tile's picture as a still in the player, draws the timeline and marks
        /// the clip's start. It is ignored until the player reaches its end, so clicking tiles does
        /// not interrupt playback.
        /// </summary>
        private void largIconListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (largIconListView1.SelectedItems.Count == 0)
                    return;
                if (controlWPFPlayer1 != null)
                {
                    if (!controlWPFPlayer1.IsEnd)
                        return;
                }
                if (controlWPFPlayer1 != null)
                    controlWPFPlayer1.StopPlayer();

                // The player is created on first use and hosted in elementHost1. Its buttons and
                // the size timer are hooked up only here, so each is wired once.
                if (controlWPFPlayer1 == null)
                {
                    controlWPFPlayer1 = new ControlWPFPlayer();
                    elementHost1.Child = controlWPFPlayer1;
                    controlWPFPlayer1.isend = true;
                    controlWPFPlayer1.formHost.Visibility = System.Windows.Visibility.Collapsed;
                    controlWPFPlayer1.btnStart.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.img.Visibility = System.Windows.Visibility.Visible;
                    // The player's clip length comes from length, the value computed when the day
                    // was loaded.
                    controlWPFPlayer1.videolength = length;
                    controlWPFPlayer1.btnStart.Click += new System.Windows.RoutedEventHandler(largIconListView1_DoubleClick);
                    controlWPFPlayer1.btnFullScreen.Click += new System.Windows.RoutedEventHandler(this.FormDoubleClick);
                    controlWPFPlayer1.btnClose.Click += new System.Windows.RoutedEventHandler(this.btnClose_Click);
                    controlWPFPlayer1.OutofFullScreen += FullToNormal;
                    controlWPFPlayer1.ListVideoCounts = lstHourcount;
                    watchtimer.Interval = 100;
                    watchtimer.Tick += timer_Tick;
                    watchtimer.Start();
                }
                controlWPFPlayer1.formHost.Visibility = System.Windows.Visibility.Collapsed;
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not held open after
                // the still is shown.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.UriSource = new Uri(largIconListView1.SelectedItems[0].SubItems[1].Text);
                bitmapImage.EndInit();

                controlWPFPlayer1.img.Source = bitmapImage;

                controlWPFPlayer1.img.Visibility = System.Windows.Visibility.Visible;
                controlWPFPlayer1.videoSource = largIconListView1.SelectedItems[0].SubItems[2].Text;
                controlWPFPlayer1.Width = elementHost1.Width;
                controlWPFPlayer1.Height = elementHost1.Height;
                controlWPFPlayer1.DrawScale();
                controlWPFPlayer1.DrawLine();
                FileInfo file = new FileInfo(largIconListView1.SelectedItems[0].SubItems[2].Text);
                DateTime lasttime = file.LastWriteTime.AddSeconds(-controlWPFPlayer1.videolength);
                // Marks the clip's start time, LastWriteTime minus the clip length, on the
                // timeline.
                controlWPFPlayer1.DrawPoint(lasttime);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Handles the player leaving full screen by itself. Panels, position and size are restored
        /// only if the form is still at full-screen size.
        /// </summary>
        public void FullToNormal(object sender, EventArgs e)
        {
            if (controlWPFPlayer1.btnFullScreen.NormalImage.Contains("Resize-to-normal"))
            {
                hidePanels(false);
                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-fullscreen");
                this.Location = normallocation;
                this.Width = 856;
                this.Height = 642;
            }

        }


        /// <summary>
        /// Opens the file with its associated program. A missing file or a failure to start is
        /// reported to the user.
        /// </summary>
        public void PlayMedia(string movie)
        {
            if (!File.Exists(movie))
            {
                MessageBoxGalriTra.Show(this, string.Format(AppResource.NotFoundMovie, movie));
                return;
            }
            try
            {
                System.Diagnostics.Process.Start(movie);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                MessageBoxGalriTra.Show(this, AppResource.NotFoundPlayer);
            }
        }

        /// <summary>
        /// The tooltip text depends on the mode: view in image mode, play in video mode. It appears
        /// at the last position recorded by largIconListView1_MouseMove.
        /// </summary>
        private void largIconListView1_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            string strTooltip;
            if (thumbFolder == null)
            {
                strTooltip = AppResource.ViewImage;
            }
            else
            {
                strTooltip = AppResource.PlayVideo;
            }
            toolTip1.Show(strTooltip, largIconListView1, tooltipPosition.X, tooltipPosition.Y, 1000);
            toolTip1.SetToolTip(largIconListView1, strTooltip);
        }

        private void pnlDays_MouseLeave(object sender, EventArgs e)
        {
        }

        private void selectListView()
        {
            largIconListView1.Select();
        }
        private void largIconListView1_MouseMove(object sender, MouseEventArgs e)
        {
            tooltipPosition = e.Location;
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            cw.ViewHistoryByBrownser();
        }
        /// <summary>
        /// Closes the extra window, stops playback, removes every handler added to the player,
        /// releases the host and stops the size timer. Removing a handler through a new delegate
        /// works because delegates compare by target and method.
        /// </summary>
        private void FormHistoryRecords_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (fwp != null)
            {
                if (!fwp.IsDisposed)
                    fwp.Close();
            }
            if (controlWPFPlayer1 != null)
            {
                controlWPFPlayer1.StopPlayer();
                controlWPFPlayer1.btnStart.Click -= new System.Windows.RoutedEventHandler(this.largIconListView1_DoubleClick);
                controlWPFPlayer1.btnFullScreen.Click -= new System.Windows.RoutedEventHandler(this.FormDoubleClick);
                controlWPFPlayer1.btnClose.Click -= new System.Windows.RoutedEventHandler(this.btnClose_Click);
                controlWPFPlayer1.TimeLineChange -= controlWPFPlayer1_TimeLineChange;
                controlWPFPlayer1.VideoHourChange -= PlayTimeChange;
                controlWPFPlayer1.VideoDayChange -= PlayDayChange;
                controlWPFPlayer1.OutofFullScreen -= FullToNormal;
                controlWPFPlayer1.pb.MouseDown -= MouseLeftButtonDown;
                controlWPFPlayer1.img = null;
                controlWPFPlayer1 = null;
                elementHost1.Child = null;
                elementHost1.Dispose();
            }
            watchtimer.Stop();
            largIconListView1.Clear();
            GC.Collect();

        }

        /// <summary>
        /// Keeps the WPF player the same size as its WinForms host; only a width change redraws the
        /// scale and line.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (controlWPFPlayer1.Width != elementHost1.Width)
                {
                    controlWPFPlayer1.Width = elementHost1.Width;
                    controlWPFPlayer1.pb.Width = elementHost1.Width;
                    controlWPFPlayer1.DrawScale();
                    controlWPFPlayer1.DrawLine();
                }
                if (controlWPFPlayer1.Height != elementHost1.Height)
                {
                    controlWPFPlayer1.Height = elementHost1.Height;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }


        private void controlWPFPlayer1_VideoOpened(object sender, EventArgs e)
        {

        }

        private void controlWPFPlayer1_PlayingVideoChanged(object sender, TEventArgs<string> e)
        {

        }

        private void controlWPFPlayer1_PlayAtEnd(object sender, EventArgs e)
        {

        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }

        private void toolStripComboBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles the left lists. The Open or Close image on btnClose records the state that
        /// FormHistory_KeyDown and MouseLeftButtonDown read. When closed, the host takes the full
        /// form width from borderPanel4's corner. When opened, it starts after borderPanel3 (350
        /// pixels wide in the layout) and takes the rest.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (leftlistopen)
            {
                controlWPFPlayer1.btnClose.ImageSource = "/Resources/MediaPlayer/Open.png";
                borderPanel2.Visible = false;
                listView2.Visible = false;
                listView1.Visible = false;
                largIconListView1.Visible = false;
                borderPanel3.Visible = false;
                borderPanel4.Visible = false;
                elementHost1.Width = this.Width;
                elementHost1.Location = borderPanel4.Location;
                leftlistopen = false;
            }
            else
            {
                controlWPFPlayer1.btnClose.ImageSource = "/Resources/MediaPlayer/Close.png";
                borderPanel2.Visible = true;
                listView2.Visible = true;
                listView1.Visible = true;
                largIconListView1.Visible = true;
                borderPanel3.Visible = true;
                borderPanel4.Visible = true;
                leftlistopen = true;
                elementHost1.Location = new Point(borderPanel3.Width, borderPanel4.Location.Y);
                elementHost1.Width = this.Width-borderPanel3.Width;
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlDays = new System.Windows.Forms.Panel();
            this.btnDay6 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay5 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay4 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay3 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay2 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay1 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay0 = new SecCamSystem.Controls.ControlTabLabel();
            this.borderPanel2 = new SecCamSystem.Controls.BorderPanel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.btnView = new System.Windows.Forms.Button();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.borderPanel1 = new SecCamSystem.Controls.BorderPanel();
            this.borderPanel4 = new SecCamSystem.Controls.BorderPanel();
            this.comDay = new System.Windows.Forms.ComboBox();
            this.comMouth = new System.Windows.Forms.ComboBox();
            this.comYear = new System.Windows.Forms.ComboBox();
            this.borderPanel3 = new SecCamSystem.Controls.BorderPanel();
            this.listView2 = new System.Windows.Forms.ListView();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.largIconListView1 = new SecCamSystem.Controls.LargIconListView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlDays.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.borderPanel4.SuspendLayout();
            this.borderPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDays
            // 
            this.pnlDays.BackColor = System.Drawing.Color.FromArgb(225, 233, 250);
            this.pnlDays.BackgroundImage = SecCamSystem.Properties.Resources.LeftBg130;
            this.pnlDays.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlDays.Controls.Add(this.btnDay6);
            this.pnlDays.Controls.Add(this.btnDay5);
            this.pnlDays.Controls.Add(this.btnDay4);
            this.pnlDays.Controls.Add(this.btnDay3);
            this.pnlDays.Controls.Add(this.btnDay2);
            this.pnlDays.Controls.Add(this.btnDay1);
            this.pnlDays.Controls.Add(this.btnDay0);
            this.pnlDays.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDays.Location = new System.Drawing.Point(2, 30);
            this.pnlDays.Name = "pnlDays";
            this.pnlDays.Size = new System.Drawing.Size(0, 610);
            this.pnlDays.TabIndex = 15;
            this.pnlDays.Visible = false;
            this.pnlDays.MouseEnter += new System.EventHandler(this.largIconListView1_MouseEnter);
            this.pnlDays.MouseLeave += new System.EventHandler(this.pnlDays_MouseLeave);
            this.pnlDays.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            // 
            // btnDay6
            // 
            this.btnDay6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay6.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay6.BackColor = System.Drawing.Color.Transparent;
            this.btnDay6.Content = "label1";
            this.btnDay6.Location = new System.Drawing.Point(16, 381);
            this.btnDay6.Name = "btnDay6";
            this.btnDay6.Size = new System.Drawing.Size(0, 34);
            this.btnDay6.TabIndex = 19;
            this.btnDay6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay5
            // 
            this.btnDay5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay5.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay5.BackColor = System.Drawing.Color.Transparent;
            this.btnDay5.Content = "label1";
            this.btnDay5.Location = new System.Drawing.Point(16, 329);
            this.btnDay5.Name = "btnDay5";
            this.btnDay5.Size = new System.Drawing.Size(0, 34);
            this.btnDay5.TabIndex = 18;
            this.btnDay5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay4
            // 
            this.btnDay4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay4.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay4.BackColor = System.Drawing.Color.Transparent;
            this.btnDay4.Content = "label1";
            this.btnDay4.Location = new System.Drawing.Point(16, 277);
            this.btnDay4.Name = "btnDay4";
            this.btnDay4.Size = new System.Drawing.Size(0, 34);
            this.btnDay4.TabIndex = 17;
            this.btnDay4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay3
            // 
            this.btnDay3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay3.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay3.BackColor = System.Drawing.Color.Transparent;
            this.btnDay3.Content = "label1";
            this.btnDay3.Location = new System.Drawing.Point(16, 225);
            this.btnDay3.Name = "btnDay3";
            this.btnDay3.Size = new System.Drawing.Size(0, 34);
            this.btnDay3.TabIndex = 16;
            this.btnDay3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay2
            // 
            this.btnDay2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay2.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay2.BackColor = System.Drawing.Color.Transparent;
            this.btnDay2.Content = "label1";
            this.btnDay2.Location = new System.Drawing.Point(16, 173);
            this.btnDay2.Name = "btnDay2";
            this.btnDay2.Size = new System.Drawing.Size(0, 34);
            this.btnDay2.TabIndex = 15;
            this.btnDay2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay1
            // 
            this.btnDay1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay1.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay1.BackColor = System.Drawing.Color.Transparent;
            this.btnDay1.Content = "label1";
            this.btnDay1.Location = new System.Drawing.Point(16, 121);
            this.btnDay1.Name = "btnDay1";
            this.btnDay1.Size = new System.Drawing.Size(0, 34);
            this.btnDay1.TabIndex = 14;
            this.btnDay1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay0
            // 
            this.btnDay0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.btnDay0.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay0.BackColor = System.Drawing.Color.Transparent;
            this.btnDay0.Content = "label1";
            this.btnDay0.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDay0.Location = new System.Drawing.Point(16, 69);
            this.btnDay0.Name = "btnDay0";
            this.btnDay0.Size = new System.Drawing.Size(0, 34);
            this.btnDay0.TabIndex = 13;
            this.btnDay0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // borderPanel2
            // 
            this.borderPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(210)))), ((int)(((byte)(227)))));
            this.borderPanel2.BackgroundImage = SecCamSystem.Properties.Resources.TopBg50;
            this.borderPanel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.borderPanel2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(105)))), ((int)(((byte)(128)))));
            this.borderPanel2.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel2.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel2.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel2.Location = new System.Drawing.Point(2, 30);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.RightColor = System.Drawing.Color.Empty;
            this.borderPanel2.Size = new System.Drawing.Size(852, 610);
            this.borderPanel2.TabIndex = 16;
            this.borderPanel2.TopColor = System.Drawing.Color.Empty;
            this.borderPanel2.MouseEnter += new System.EventHandler(this.largIconListView1_MouseEnter);
            this.borderPanel2.MouseLeave += new System.EventHandler(this.pnlDays_MouseLeave);
            this.borderPanel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(130, 0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Scrollable = false;
            this.listView1.ShowGroups = false;
            this.listView1.Size = new System.Drawing.Size(220, 22);
            this.listView1.TabIndex = 21;
            this.listView1.TileSize = new System.Drawing.Size(10, 10);
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listday_DrawItem);
            this.listView1.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listView1_ItemMouseHover);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
            this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(220, 4);
            this.btnView.Margin = new System.Windows.Forms.Padding(1);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(122, 22);
            this.btnView.TabIndex = 16;
            this.btnView.Text = "Open Cloud Viewer";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Location = new System.Drawing.Point(96, 4);
            this.btnOpenFolder.Margin = new System.Windows.Forms.Padding(1);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(120, 22);
            this.btnOpenFolder.TabIndex = 7;
            this.btnOpenFolder.Text = "Open Cache Folder";
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(4, 4);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(1);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(88, 22);
            this.btnSearch.TabIndex = 3;
            this.btnSearch.Text = "Refresh";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // borderPanel1
            // 
            this.borderPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(105)))), ((int)(((byte)(128)))));
            this.borderPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel1.BorderThickness = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.borderPanel1.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel1.Controls.Add(this.borderPanel4);
            this.borderPanel1.Controls.Add(this.borderPanel3);
            this.borderPanel1.Controls.Add(this.listView1);
            this.borderPanel1.Controls.Add(this.listView2);
            this.borderPanel1.Controls.Add(this.elementHost1);
            this.borderPanel1.Controls.Add(this.largIconListView1);
            this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel1.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel1.Location = new System.Drawing.Point(2, 30);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.RightColor = System.Drawing.Color.Empty;
            this.borderPanel1.Size = new System.Drawing.Size(852, 610);
            this.borderPanel1.TabIndex = 17;
            this.borderPanel1.TopColor = System.Drawing.Color.Empty;
            // 
            // borderPanel4
            // 
            this.borderPanel4.BackColor = System.Drawing.Color.White;
            this.borderPanel4.BorderColor = System.Drawing.Color.White;
            this.borderPanel4.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel4.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel4.Controls.Add(this.comDay);
            this.borderPanel4.Controls.Add(this.comMouth);
            this.borderPanel4.Controls.Add(this.comYear);
            this.borderPanel4.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel4.Location = new System.Drawing.Point(0, 0);
            this.borderPanel4.Name = "borderPanel4";
            this.borderPanel4.RightColor = System.Drawing.Color.Empty;
            this.borderPanel4.Size = new System.Drawing.Size(130, 22);
            this.borderPanel4.TabIndex = 23;
            this.borderPanel4.TopColor = System.Drawing.Color.Empty;
            // 
            // comDay
            // 
            this.comDay.FormattingEnabled = true;
            this.comDay.Location = new System.Drawing.Point(90, 0);
            this.comDay.Name = "comDay";
            this.comDay.Size = new System.Drawing.Size(40, 22);
            this.comDay.TabIndex = 25;
            this.comDay.SelectedIndexChanged += new System.EventHandler(this.comDay_SelectedIndexChanged);
            // 
            // comMouth
            // 
            this.comMouth.FormattingEnabled = true;
            this.comMouth.Location = new System.Drawing.Point(50, 0);
            this.comMouth.Name = "comMouth";
            this.comMouth.Size = new System.Drawing.Size(40, 22);
            this.comMouth.TabIndex = 25;
            this.comMouth.SelectedIndexChanged += new System.EventHandler(this.comMouth_SelectedIndexChanged);
            // 
            // comYear
            // 
            this.comYear.FormattingEnabled = true;
            this.comYear.Location = new System.Drawing.Point(0, 0);
            this.comYear.Name = "comYear";
            this.comYear.Size = new System.Drawing.Size(50, 22);
            this.comYear.TabIndex = 24;
            this.comYear.SelectedIndexChanged += new System.EventHandler(this.comYear_SelectedIndexChanged);
            // 
            // borderPanel3
            // 
            this.borderPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.borderPanel3.BackColor = System.Drawing.Color.White;
            this.borderPanel3.BorderColor = System.Drawing.Color.White;
            this.borderPanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderPanel3.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel3.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel3.Controls.Add(this.btnSearch);
            this.borderPanel3.Controls.Add(this.btnView);
            this.borderPanel3.Controls.Add(this.btnOpenFolder);
            this.borderPanel3.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel3.Location = new System.Drawing.Point(0, 580);
            this.borderPanel3.Name = "borderPanel3";
            this.borderPanel3.RightColor = System.Drawing.Color.Empty;
            this.borderPanel3.Size = new System.Drawing.Size(350, 30);
            this.borderPanel3.TabIndex = 22;
            this.borderPanel3.TopColor = System.Drawing.Color.Empty;
            // 
            // listView2
            // 
            this.listView2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView2.HideSelection = false;
            this.listView2.Location = new System.Drawing.Point(0, 22);
            this.listView2.Margin = new System.Windows.Forms.Padding(0);
            this.listView2.MaximumSize = new System.Drawing.Size(50, 9999);
            this.listView2.MinimumSize = new System.Drawing.Size(50, 558);
            this.listView2.MultiSelect = false;
            this.listView2.Name = "listView2";
            this.listView2.OwnerDraw = true;
            this.listView2.Size = new System.Drawing.Size(50, 558);
            this.listView2.TabIndex = 2;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.List;
            this.listView2.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listhour_DrawItem);
            this.listView2.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listView2_ItemMouseHover);
            this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
            this.listView2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseMove);
            this.listView2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseUp);
            // 
            // elementHost1
            // 
            this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost1.Location = new System.Drawing.Point(350, 0);
            this.elementHost1.MaximumSize = new System.Drawing.Size(9999, 9999);
            this.elementHost1.MinimumSize = new System.Drawing.Size(506, 610);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(506, 610);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // largIconListView1
            // 
            this.largIconListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.largIconListView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.largIconListView1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.largIconListView1.HideSelection = false;
            this.largIconListView1.LargeIconSize = new System.Drawing.Size(51, 55);
            this.largIconListView1.Location = new System.Drawing.Point(51, 22);
            this.largIconListView1.Margin = new System.Windows.Forms.Padding(0);
            this.largIconListView1.MaximumSize = new System.Drawing.Size(299, 99999);
            this.largIconListView1.MinimumSize = new System.Drawing.Size(299, 558);
            this.largIconListView1.MultiSelect = false;
            this.largIconListView1.Name = "largIconListView1";
            this.largIconListView1.OwnerDraw = true;
            this.largIconListView1.Size = new System.Drawing.Size(299, 558);
            this.largIconListView1.TabIndex = 0;
            this.largIconListView1.UseCompatibleStateImageBehavior = false;
            this.largIconListView1.SelectedIndexChanged += new System.EventHandler(this.largIconListView1_SelectedIndexChanged);
            this.largIconListView1.DoubleClick += new System.EventHandler(this.largIconListView1_DoubleClick);
            this.largIconListView1.MouseEnter += new System.EventHandler(this.largIconListView1_MouseEnter);
            this.largIconListView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            // 
            // FormHistoryRecords
            // 
            this.AllowResize = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(856, 642);
            this.Controls.Add(this.borderPanel1);
            this.Controls.Add(this.borderPanel2);
            this.Controls.Add(this.pnlDays);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(856, 642);
            this.Name = "FormHistoryRecords";
            this.Text = "History Record";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormHistoryRecords_FormClosed);
            this.Load += new System.EventHandler(this.FormHistory_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormHistory_KeyDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            this.Controls.SetChildIndex(this.pnlDays, 0);
            this.Controls.SetChildIndex(this.borderPanel2, 0);
            this.Controls.SetChildIndex(this.borderPanel1, 0);
            this.pnlDays.ResumeLayout(false);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel4.ResumeLayout(false);
            this.borderPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlDays;
        private SecCamSystem.Controls.ControlTabLabel btnDay6;
        private SecCamSystem.Controls.ControlTabLabel btnDay5;
        private SecCamSystem.Controls.ControlTabLabel btnDay4;
        private SecCamSystem.Controls.ControlTabLabel btnDay3;
        private SecCamSystem.Controls.ControlTabLabel btnDay2;
        private SecCamSystem.Controls.ControlTabLabel btnDay1;
        private SecCamSystem.Controls.ControlTabLabel btnDay0;
        private SecCamSystem.Controls.BorderPanel borderPanel2;
        private System.Windows.Forms.Button btnOpenFolder;
        private System.Windows.Forms.Button btnSearch;
        private SecCamSystem.Controls.BorderPanel borderPanel1;
        /// <summary>
        /// Thumbnail tiles of the selected hour; each item's subitems carry the picture path, media
        /// path and time label.
        /// </summary>
        private SecCamSystem.Controls.LargIconListView largIconListView1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnView;
        /// <summary>
        /// Hosts controlWPFPlayer1; the timer copies its size into the player.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// Not created with the other controls: largIconListView1_SelectedIndexChanged creates it
        /// when null, and FormHistoryRecords_FormClosed sets it back to null.
        /// </summary>
        private SecCamSystem.Controls.ControlWPFPlayer controlWPFPlayer1;
        /// <summary>
        /// Day strip: one non-scrolling 22-pixel row with single selection.
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        /// <summary>
        /// Hour list, fixed at 50 pixels wide.
        /// </summary>
        private System.Windows.Forms.ListView listView2;
        private SecCamSystem.Controls.BorderPanel borderPanel3;
        private SecCamSystem.Controls.BorderPanel borderPanel4;
        /// <summary>
        /// Filled by addButtons with the first dash-separated part of each day folder name.
        /// </summary>
        private System.Windows.Forms.ComboBox comYear;
        /// <summary>
        /// Filled with the third dash-separated part of the day folder names for the selected year
        /// and month.
        /// </summary>
        private System.Windows.Forms.ComboBox comDay;
        /// <summary>
        /// Filled with the second dash-separated part of the day folder names for the selected
        /// year.
        /// </summary>
        private System.Windows.Forms.ComboBox comMouth;
    }
}
