/*
 * Lets the user browse a camera's recorded videos or images, stored in day folders under a cache
 * folder, and play them in an embedded WPF player. Choosing an item sets off a chain of loads:
 * year combo, then month combo, then day combo, then a five-item day strip (listView1), then an
 * hour list (listView2), then thumbnail previews (largIconListView1). Each step scans the disk on
 * a thread-pool worker and passes its control updates to mUISync.Execute. The isloading flag is
 * shared by every step: a handler returns early while it is set, sets it before starting work, and
 * its UI callback clears it just before selecting an item in the next control, so the next handler
 * can run. lst holds the chosen day's files and lstDisplay the playback queue. The player's
 * timeline, hour-change and day-change events rebuild these lists and drive the same selection
 * chain again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.ControlLibrary.Base;
using TALRORO.Common.WebRTC;
using TALRORO.Common.Classes;
using TALRORO.Common.EventHandlers;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using System.Data;
using Microsoft.Win32;
using System.Media;
using AForge.Video.FFMPEG;
using System.Diagnostics;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// 录像历史页面
    /// 2015-12-17
    /// </summary>
    public partial class FormHistoryRecords : FormBase
    {
        /// <summary>
        /// Camera window passed to the constructor. It supplies the cache folders, the camera name
        /// for the title, SaveFileList after every preview load, and the browser view.
        /// </summary>
        private CameraWindow cw;
        /// <summary>
        /// Root folder scanned by every loader. Its subfolders are named year-month-day and split
        /// on '-', apart from 'grabs' and 'thumbs', which every scan skips. Paths are built by
        /// appending text to it, so the value is expected to end with a backslash.
        /// </summary>
        private string videofolder;
        /// <summary>
        /// Thumbnail folder in video mode; stays null in image mode, and that null is what every
        /// later branch tests to tell the two modes apart.
        /// </summary>
        private string thumbFolder;
        /// <summary>
        /// Ordered full paths that playback runs through. It is rebuilt by the hour handler and by
        /// timeline jumps, and sliced from the selected clip onward when playback starts.
        /// </summary>
        public List<string> lstDisplay = new List<string>();
        /// <summary>
        /// Scratch list shared by the loaders: a handler clears it on the UI thread, a worker fills
        /// it, and the UI callback copies it into a combo or list view.
        /// </summary>
        List<string> lstlistview = new List<string>();
        /// <summary>
        /// Starts as today's date. LoadPreviews builds directory from it, and loadFilesFile
        /// compares it with today to choose the no-records message.
        /// </summary>
        DateTime dateSelected = DateTime.Now.Date;
        string directory = "";
        /// <summary>
        /// Every month/day pair of the selected year, in directory order; listView1 shows a window
        /// of at most five of them.
        /// </summary>
        private List<string> lstDay = new List<string>();
        /// <summary>
        /// Last pointer position from largIconListView1_MouseMove, used to place the preview
        /// tooltip.
        /// </summary>
        private Point tooltipPosition;
        private FormWPFPlayer fwp;
        /// <summary>
        /// Busy flag for the whole selection chain. Each loader returns early while it is set, and
        /// the matching UI callback clears it right before it selects an item in the next control.
        /// </summary>
        bool isloading = false;
        /// <summary>
        /// Index of the highlighted day in listView1, or -1 when there is none. It lets the handler
        /// repaint the old item white and ignore repeated events for the same index.
        /// </summary>
        int iOld = -1;
        /// <summary>
        /// Same role as iOld, for the hour list listView2.
        /// </summary>
        int Oldhour = -1;
        /// <summary>
        /// Every file of the chosen day, sorted by last write time with duplicate names removed. It
        /// is the source for the hour list, previews, timeline data and playback queues.
        /// </summary>
        List<FileInfo> lst = new List<FileInfo>();
        /// <summary>
        /// Files of the chosen hour waiting to become preview items; loadFilesFile consumes it and
        /// then clears it.
        /// </summary>
        List<FileInfo> displayList = new List<FileInfo>();
        private string yearselect;
        private string monthselect;
        private string dayselect;
        /// <summary>
        /// Text of the chosen day in listView1, in 'MM/dd' form. It is compared with parsed file
        /// start times and drawn in white by listday_DrawItem.
        /// </summary>
        private string daylistselect;
        private int length;
        /// <summary>
        /// Text of the chosen hour in listView2, in 'hh tt' form (12-hour with AM/PM designator),
        /// matched against parsed file start times.
        /// </summary>
        private string hourlistselect;
        /// <summary>
        /// Set when the player reaches the end of a day and the next day gets selected. It makes
        /// the hour list pick its first hour and the first preview added start PlayNextDay; after
        /// that it is cleared.
        /// </summary>
        private bool playnextday;
        /// <summary>
        /// Clips near the shown hour, used for the player's timeline. The player receives this
        /// instance once when it is created, so GetVideocount refills the same list rather than
        /// replacing it.
        /// </summary>
        List<Videolist> lstTimeLine = new List<Videolist>();
        /// <summary>
        /// Set by a timeline jump into another hour. The hour handler then keeps lstDisplay as the
        /// jump built it, GetVideocount uses changhour, and the preview loader selects the clip
        /// that heads lstDisplay and clears the flag.
        /// </summary>
        private bool ischangevideo;
        /// <summary>
        /// Hour label ('hh tt') that the last timeline jump moved to.
        /// </summary>
        private string changhour;
        int subold = -1;
        private bool isfullscreen;
        int lastvideowidth = 622;
        int lastvideoheight = 365;
        /// <summary>
        /// Form position saved before going full screen and restored when leaving it.
        /// </summary>
        private Point normallocation;
        /// <summary>
        /// Started when the player is first created; on every 100 ms tick it copies the element
        /// host's size to the player.
        /// </summary>
        System.Windows.Forms.Timer watchtimer = new System.Windows.Forms.Timer();
        private CameraWindow cameracontrol;
        /// <summary>
        /// Whether the list panels are shown; btnClose_Click flips it.
        /// </summary>
        bool leftlistopen = true;
        /// <summary>
        /// Picks the mode from the camera's recordmode setting. False uses the video cache plus its
        /// thumbs subfolder; true uses the image cache and leaves thumbFolder null. Folders are
        /// first read by the Load handler, not here.
        /// </summary>
        public FormHistoryRecords(CameraWindow camerawindow)
        {
            this.InitializeComponent();
            cw = camerawindow;
            this.Text = "Local camera footage - " + camerawindow.Camobject.name;

            if (!camerawindow.Camobject.detector.recordmode)
            {
                videofolder = camerawindow.VideoCacheFolder;
                thumbFolder = videofolder + @"thumbs\";
            }
            else
            {
                videofolder = camerawindow.ImageCacheFolder;
            }

        }
        /// <summary>
        /// 打开此窗口的摄像界面
        /// </summary>
        public CameraWindow CameraWindow
        {
            get { return cw; }
        }

        /// <summary>
        /// 页面加载时操作
        /// 2015-12-17
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormHistory_Load(object sender, EventArgs e)
        {
            // Loading starts with the year list; everything after it follows from selection
            // events.
            addButtons();
        }
        /// <summary>
        /// Fills comYear with the year parts of the day folder names and selects the last one,
        /// which starts the chain. When the folder has no subfolders it goes straight to
        /// LoadPreviews; that empty pass clears isloading and shows the no-records message.
        /// </summary>
        private void addButtons()
        {
            if (!Directory.Exists(videofolder))
            {
                return;
            }
            // While a scan is running this call does nothing; the flag is cleared by the UI
            // callback below.
            if (isloading == true)
            {
                return;
            }
            isloading = true;
            // The folder listing is read on the UI thread before the worker starts, so the worker
            // only loops over names.
            DirectoryInfo dicInfo = new DirectoryInfo(videofolder);
            DirectoryInfo[] dics = dicInfo.GetDirectories();
            string year = "";
            comYear.Items.Clear();
            lstlistview.Clear();
            if (dics.Length == 0)
            {
                LoadPreviews();
                return;
            }
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                for (int i = 0; i < dics.Length; i++)
                {
                    if (dics[i].Name != "grabs" && dics[i].Name != "thumbs")
                    {
                        string[] suballfolders = dics[i].Name.Split('-');
                        // A year is added only when it differs from the previous folder's year.
                        // Duplicates are therefore removed only when folders of the same year sit
                        // next to each other in the listing.
                        if (year != suballfolders[0])
                        {
                            lstlistview.Add(suballfolders[0]);
                            year = suballfolders[0];
                        }

                    }

                }
                mUISync.Execute(() =>
                {
                    foreach (string s in lstlistview)
                    {
                        comYear.Items.Add(s);
                    }
                    // isloading must be false before SelectedIndex is set. Otherwise
                    // comYear_SelectedIndexChanged would return at its own check and the chain
                    // would stop here.
                    if (isloading == true)
                    {
                        isloading = false;
                    }
                    // Selecting the last item picks the final year in directory order and raises
                    // comYear_SelectedIndexChanged.
                    comYear.SelectedIndex = comYear.Items.Count - 1;

                });
            });
        }
        /// <summary>
        /// Rebuilds the month list for the chosen year, using the same worker and callback pattern
        /// as addButtons. It then selects the last month, which raises
        /// comMouth_SelectedIndexChanged.
        /// </summary>
        private void comYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading == true)
            {
                return;
            }
            isloading = true;
            DirectoryInfo dicInfo = new DirectoryInfo(videofolder);
            DirectoryInfo[] dics = dicInfo.GetDirectories();
            string mouth = "";
            comMouth.Items.Clear();
            // yearselect is kept for the later steps, which all build folder names and filters
            // from it.
            yearselect = comYear.SelectedItem.ToString();
            lstlistview.Clear();
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                for (int i = 0; i < dics.Length; i++)
                {
                    if (dics[i].Name != "grabs" && dics[i].Name != "thumbs")
                    {
                        string[] suballfolders = dics[i].Name.Split('-');
                        if (suballfolders[0] == yearselect)
                        {
                            // Same next-to-each-other deduplication as the year scan, applied to
                            // the second part of the folder name.
                            if (mouth != suballfolders[1])
                            {
                                lstlistview.Add(suballfolders[1]);
                                mouth = suballfolders[1];
                            }
                        }
                    }
                }
                mUISync.Execute(() =>
                {
                    foreach (string s in lstlistview)
                    {
                        comMouth.Items.Add(s);
                    }
                    if (isloading == true)
                    {
                        isloading = false;
                    }
                    comMouth.SelectedIndex = comMouth.Items.Count - 1;
                });


            });

        }
        /// <summary>
        /// Lists the days present for the chosen year and month, then selects the last one, which
        /// raises comDay_SelectedIndexChanged.
        /// </summary>
        private void comMouth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading == true)
            {
                return;
            }
            isloading = true;
            DirectoryInfo dicInfo = new DirectoryInfo(videofolder);
            DirectoryInfo[] dics = dicInfo.GetDirectories();
            string day = "";
            comDay.Items.Clear();
            monthselect = comMouth.SelectedItem.ToString();
            lstlistview.Clear();
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                for (int i = 0; i < dics.Length; i++)
                {
                    if (dics[i].Name != "grabs" && dics[i].Name != "thumbs")
                    {
                        string[] suballfolders = dics[i].Name.Split('-');
                        if (suballfolders[0] == yearselect)
                        {
                            if (suballfolders[1] == monthselect)
                            {
                                if (day != suballfolders[2])
                                {
                                    lstlistview.Add(suballfolders[2]);
                                    day = suballfolders[2];
                                }
                            }
                        }
                    }
                }
                mUISync.Execute(() =>
                {
                    foreach (string s in lstlistview)
                    {
                        comDay.Items.Add(s);
                    }
                    if (isloading == true)
                    {
                        isloading = false;
                    }
                    comDay.SelectedIndex = comDay.Items.Count - 1;
                });


            });
        }

        /// <summary>
        /// Rebuilds listView1 as a window of up to five day entries around the chosen day, taken
        /// from every day of the selected year, and selects the chosen day in it.
        /// </summary>
        private void comDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isloading == true)
            {
                return;
            }
            isloading = true;
            DirectoryInfo dicInfo = new DirectoryInfo(videofolder);
            DirectoryInfo[] dics = dicInfo.GetDirectories();
            dayselect = comDay.SelectedItem.ToString();
            // If listView1 already shows this month/day as its selection, that day is already
            // loaded; the flag is released and nothing is rebuilt.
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
            int selectnum = 0;
            // iOld is reset because the rebuilt list starts with no highlighted item. Otherwise
            // listView1_SelectedIndexChanged would repaint an index from the old list.
            iOld = -1;
            lstlistview.Clear();
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                for (int i = 0; i < dics.Length; i++)
                {
                    if (dics[i].Name != "grabs" && dics[i].Name != "thumbs")
                    {
                        string[] suballfolders = dics[i].Name.Split('-');
                        if (suballfolders[0] == yearselect)
                        {
                            // lstDay covers every month of the year, so the window can cross month
                            // boundaries; selectnum records where the chosen day falls in it.
                            lstDay.Add(suballfolders[1] + "/" + suballfolders[2]);
                            if (monthselect + "/" + dayselect == suballfolders[1] + "/" + suballfolders[2])
                            {
                                selectnum = lstDay.Count - 1;
                            }
                        }
                    }
                }
                int listday = 0;
                // With five or fewer days, all are shown and listday is the chosen day's own
                // index.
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
                else
                {
                    // Near the start (selectnum 0 to 3) the first five days are shown, so the
                    // chosen day keeps its own index.
                    if (selectnum <= 3)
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
                    else if ((lstDay.Count - selectnum) <= 3)
                    {

                        // Near the end (three or fewer days left, counting the chosen one) the
                        // last five are shown. Example: with 10 days and selectnum 8, i runs from
                        // 5 to 9 and listday = 8 - 5 = 3.
                        for (int i = lstDay.Count - 5; i < lstDay.Count; i++)
                        {
                            lstlistview.Add(lstDay[i]);
                            if (monthselect + "/" + dayselect == lstDay[i])
                            {
                                listday = i - (lstDay.Count - 5);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the chosen day sits in the middle. Example: with 10 days and
                        // selectnum 6, i runs from 4 to 8 and listday = 6 - 4 = 2, the centre
                        // slot.
                        for (int i = selectnum - 2; i < selectnum + 3; i++)
                        {
                            lstlistview.Add(lstDay[i]);
                            if (monthselect + "/" + dayselect == lstDay[i])
                            {
                                listday = i - (selectnum - 2);
                            }
                        }
                    }
                }
                mUISync.Execute(() =>
                {
                    foreach (string s in lstlistview)
                    {
                        listView1.Items.Add(s);
                    }
                    if (isloading == true)
                    {
                        isloading = false;
                    }
                    // Selecting the item raises listView1_SelectedIndexChanged, which loads that
                    // day's hours.
                    listView1.Items[listday].Selected = true;
                });


            });

        }
        #region Left listview

        /// <summary>
        /// Hover highlight: every item except the selected one goes back to white, then the hovered
        /// item is painted blue. While nothing is selected, no item is reset.
        /// </summary>
        private void listView1_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            foreach (ListViewItem lvi in listView1.Items)
            {
                if (listView1.SelectedItems.Count != 0)
                {
                    if (lvi != listView1.SelectedItems[0])
                    {
                        lvi.BackColor = Color.White;
                    }
                }
            }
            e.Item.BackColor = Color.DodgerBlue;
        }

        /// <summary>
        /// Moving the mouse clears the hover colour from every item except the selected one.
        /// </summary>
        private void listView1_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (ListViewItem lvi in listView1.Items)
            {
                if (listView1.SelectedItems.Count != 0)
                {
                    if (lvi != listView1.SelectedItems[0])
                    {
                        lvi.BackColor = Color.White;
                    }
                }
            }
        }
        /// <summary>
        /// A left click on empty space would leave nothing selected, so the focused item is
        /// selected again and the list keeps a day chosen.
        /// </summary>
        private void listView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && listView1.SelectedItems.Count <= 0)
            {
                if (listView1.FocusedItem != null && listView1.GetItemAt(e.X, e.Y) == null)
                {
                    listView1.FocusedItem.Selected = true;
                }
            }
        }
        #endregion

        #region Right listview

        /// <summary>
        /// Same hover highlight as listView1, applied to the hour list.
        /// </summary>
        private void listView2_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            foreach (ListViewItem lvi in listView2.Items)
            {
                if (listView2.SelectedItems.Count != 0)
                {
                    if (lvi != listView2.SelectedItems[0])
                    {
                        lvi.BackColor = Color.White;
                    }
                }
            }
            e.Item.BackColor = Color.DodgerBlue;
        }

        private void listView2_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (ListViewItem lvi in listView2.Items)
            {
                if (listView2.SelectedItems.Count != 0)
                {
                    if (lvi != listView2.SelectedItems[0])
                    {
                        lvi.BackColor = Color.White;
                    }
                }
            }
        }
        /// <summary>
        /// As in listView1_MouseUp, clicking empty space selects the focused hour again.
        /// </summary>
        private void listView2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && listView2.SelectedItems.Count <= 0)
            {
                if (listView2.FocusedItem != null && listView2.GetItemAt(e.X, e.Y) == null)
                {
                    listView2.FocusedItem.Selected = true;
                }
            }
        }
        #endregion
        /// <summary>
        /// Owner draw for the day strip. Text is centred in a band 22 pixels high, the designer
        /// height of listView1. The chosen day (daylistselect) is drawn in white over the blue
        /// BackColor that the selection handler gives it.
        /// </summary>
        private void listday_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            RectangleF rectangle = new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 22);
            if (daylistselect == e.Item.Text)
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(Color.White), rectangle, sf);
            }
            else
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(e.Item.ForeColor), rectangle, sf);
            }

        }
        /// <summary>
        /// Same drawing for the hour list, with a 50-pixel text area that matches listView2's fixed
        /// width.
        /// </summary>
        private void listhour_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            RectangleF rectangle = new RectangleF(e.Bounds.X, e.Bounds.Y, 50, e.Bounds.Height);
            if (hourlistselect == e.Item.Text)
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(Color.White), rectangle, sf);
            }
            else
            {
                e.Graphics.DrawString(e.Item.Text, e.Item.Font, new SolidBrush(e.Item.ForeColor), rectangle, sf);
            }

        }
        /// <summary>
        /// Loads the chosen day. It highlights the item, keeps the month and day combos in step,
        /// reads the day's files into lst, and fills listView2 with one entry per start hour.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }
            // A repeated event for the already highlighted index is ignored, so choosing the same
            // day again does not reread the folder.
            if (iOld == listView1.SelectedIndices[0])
            {
                return;
            }
            if (isloading == true)
            {
                return;
            }
            // isloading stays set until the hour list is filled. The combo handlers raised by the
            // sync below therefore return at their first check instead of rebuilding lists.
            isloading = true;
            if (listView1.SelectedIndices.Count > 0)
            {
                if (iOld == -1)
                {
                    listView1.Items[listView1.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                    iOld = listView1.SelectedIndices[0];
                }
                else
                {
                    if (listView1.SelectedIndices[0] != iOld)
                    {
                        listView1.Items[listView1.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                        listView1.Items[iOld].BackColor = Color.White;
                        iOld = listView1.SelectedIndices[0];
                    }
                }
            }
            else
            {
                listView1.Items[iOld].BackColor = Color.FromArgb(239, 248, 250);
                iOld = -1;
            }
            // When the day was picked in listView1 rather than through the combos, the combos are
            // moved to its month and day. The day is looked up among comDay's current items.
            if (comMouth.SelectedItem.ToString() + "/" + comDay.SelectedItem.ToString() != listView1.SelectedItems[0].Text)
            {
                string[] temp = listView1.SelectedItems[0].Text.Split('/');

                for (int i = 0; i < comMouth.Items.Count; i++)
                {
                    if (temp[0] == comMouth.Items[i].ToString())
                    {
                        comMouth.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < comDay.Items.Count; i++)
                {
                    if (temp[1] == comDay.Items[i].ToString())
                    {
                        comDay.SelectedIndex = i;
                        break;
                    }
                }
            }
            lst.Clear();
            string Hour = "";
            lstlistview.Clear();
            listView2.Items.Clear();
            int selectnum = listView1.SelectedIndices[0];
            // daylistselect is read by the worker and its UI callback, so it is set before the
            // worker starts.
            daylistselect = listView1.SelectedItems[0].Text;
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                string[] sss = daylistselect.Split('/');
                // Rebuilds the folder name from yearselect and the 'MM/dd' text, reversing the
                // split done by the combo loaders.
                string day = yearselect + "-" + sss[0] + "-" + sss[1];
                LogUtil.LogInfo("videofolder path: " + videofolder + day + "\\");
                DirectoryInfo dicInfo = new DirectoryInfo(videofolder + day + "\\");
                DirectoryInfo[] dics = dicInfo.GetDirectories();
                // A day folder with subfolders is read one level down, and every file there is
                // taken. A flat folder keeps only non-empty files whose names do not contain
                // '_no'.
                if (dics.Length != 0)
                {
                    foreach (var dic in dics)
                    {
                        var subfiles = dic.GetFiles();
                        if (subfiles.Length > 0)
                        {
                            foreach (FileInfo finfo in subfiles)
                            {
                                lst.Add(finfo);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var finfo in dicInfo.GetFiles())
                    {
                        if (finfo.Length > 0 && !(finfo.Name.Contains("_no")))
                        {
                            lst.Add(finfo);
                        }
                    }
                }
                // Sorting by last write time puts clips in recording order. The GroupBy that
                // follows keeps the first file of each name, so a name found in two subfolders
                // yields only its earliest-written copy.
                lst.Sort((FileInfo f1, FileInfo f2) => f1.LastWriteTime.CompareTo(f2.LastWriteTime));
                lst = lst.GroupBy(c => c.Name).Select(c => c.First()).ToList();
                mUISync.Execute(() =>
                {
                    try
                    {
                        foreach (var finfo in lst)
                        {
                            // The hour comes from the start time that VideoFileStartTime derives
                            // from the file name, not from file times. Only files whose derived
                            // date matches the chosen day are listed.
                            DateTime dt = VideoFileStartTime.GetVideoFileStartTime(finfo.Name);
                            // 'hh tt' gives a 12-hour label with the culture's AM/PM designator;
                            // under an English culture a 14:30 start gives '02 PM'. 'MM/dd'
                            // matches the format of daylistselect.
                            string hou = dt.ToString("hh tt");
                            if (dt.ToString("MM/dd") == daylistselect)
                            {
                                // A label is added only when it differs from the previous one;
                                // with lst in write-time order this yields one entry per hour.
                                if (lstlistview.Count == 0)
                                {
                                    lstlistview.Add(hou);
                                    Hour = hou;
                                }
                                else if (Hour != hou)
                                {
                                    lstlistview.Add(hou);
                                    Hour = hou;
                                }
                            }
                        }
                        // Oldhour is reset because listView2 was just cleared.
                        Oldhour = -1;
                        if (lstlistview.Count > 0)
                        {
                            foreach (string s in lstlistview)
                            {
                                listView2.Items.Add(s);
                            }
                            // isloading is cleared before an hour is selected so that
                            // listView2_SelectedIndexChanged can run.
                            if (isloading == true)
                            {
                                isloading = false;
                            }
                            // During next-day playback the first hour is chosen, so playback
                            // continues from the start of the day; otherwise the latest hour is
                            // shown.
                            if (playnextday)
                            {
                                listView2.Items[0].Selected = true;
                            }
                            else
                            {
                                listView2.Items[listView2.Items.Count - 1].Selected = true;
                            }
                        }
                        else
                        {
                            // No files for this day: the previews are cleared and the chain stops
                            // here.
                            largIconListView1.Items.Clear();
                            if (isloading == true)
                            {
                                isloading = false;
                            }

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
        /// Loads one hour. It sets the playback queue from this hour to the end of the day,
        /// collects the hour's files into displayList, refreshes the timeline data and builds the
        /// previews.
        /// </summary>
        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView2.SelectedItems.Count == 0)
            {
                return;
            }
            if (Oldhour == listView2.SelectedIndices[0])
            {
                return;
            }
            if (isloading == true)
            {
                return;
            }
            // Released by the final UI callback of loadFilesFile, once the previews are built.
            isloading = true;
            if (listView2.SelectedIndices.Count > 0)
            {
                if (Oldhour == -1)
                {
                    listView2.Items[listView2.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                    Oldhour = listView2.SelectedIndices[0];
                }
                else
                {
                    if (listView2.SelectedIndices[0] != Oldhour)
                    {
                        listView2.Items[listView2.SelectedIndices[0]].BackColor = Color.DodgerBlue;
                        listView2.Items[Oldhour].BackColor = Color.White;
                        Oldhour = listView2.SelectedIndices[0];
                    }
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
            // displayList and the previews are emptied before the worker refills them.
            displayList.Clear();
            bool isselecttime = false;
            largIconListView1.Items.Clear();
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                // After a timeline jump (ischangevideo), lstDisplay already holds the jump's
                // queue, so it is not rebuilt here.
                if (!ischangevideo)
                {
                    lstDisplay.Clear();
                    // The queue starts at the first file whose start hour matches, then takes
                    // every later file of lst, so playback runs on past the end of the hour.
                    // Example: with files at 09 AM, 10 AM and 11 AM and '10 AM' chosen, the 10 AM
                    // and 11 AM files are queued.
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (isselecttime)
                        {
                            lstDisplay.Add(lst[i].FullName);
                        }
                        else
                        {
                            if (VideoFileStartTime.GetVideoFileStartTime(lst[i].Name).ToString("hh tt") == selecthour)
                            {
                                lstDisplay.Add(lst[i].FullName);
                                isselecttime = true;
                            }
                        }
                    }
                }
                // displayList gets only this day's files in the chosen hour; these become the
                // previews.
                for (int i = 0; i < lst.Count; i++)
                {
                    DateTime dt = VideoFileStartTime.GetVideoFileStartTime(lst[i].Name);
                    if (dt.ToString("MM/dd") == daylistselect)
                    {
                        if (dt.ToString("hh tt") == selecthour)
                        {
                            displayList.Add(lst[i]);
                        }
                    }
                }
                // GetVideocount reads listView2, so it runs through mUISync. LoadPreviews then
                // continues on the worker and passes its own list updates through mUISync.
                mUISync.Execute(() =>
                {
                    GetVideocount();
                });

                LoadPreviews();
            });
        }

        /// <summary>
        /// Shows the tab label's Content as a tooltip for one second and also registers it as the
        /// label's hover tooltip.
        /// </summary>
        private void ct_Enter(object sender, EventArgs e)
        {
            var ct = sender as ControlTabLabel;
            if (ct != null)
            {
                var text = ct.Content;
                toolTip1.Show(text, ct, 1000);
                toolTip1.SetToolTip(ct, text);
            }
        }
        private void btnDay_Click(object sender, EventArgs e)
        {
            StringUtil.StrToInt((sender as Control).Tag, 0);
        }

        /// <summary>
        /// Rebuilds the previews for the current day and hour from lst without rereading the
        /// folder. After a delete, the removed files drop out because loadFilesFile skips paths
        /// that no longer exist.
        /// </summary>
        private void reload()
        {
            this.Text = "History records of " + cw.Camobject.name;
            largIconListView1.Items.Clear();
            displayList.Clear();
            foreach (FileInfo f in lst)
            {
                DateTime dt = VideoFileStartTime.GetVideoFileStartTime(f.Name);
                if (dt.ToString("MM/dd") == daylistselect && dt.ToString("hh tt") == hourlistselect)
                {
                    displayList.Add(f);
                }
            }
            LoadPreviews();
        }

        #region view code

        /// <summary>
        /// 加载录像记录
        /// 2015-12-17
        /// </summary>
        public void LoadPreviews()
        {
            // When the cache folder is missing there is nothing to load; otherwise displayList is
            // turned into preview items by loadFilesFile.
            if (!Directory.Exists(videofolder))
            {
                return;
            }

            loadFilesFile();

            // The image list is reset only for a list that is not owner-drawn; the designer sets
            // OwnerDraw to true.
            if (!largIconListView1.OwnerDraw)
            {
                largIconListView1.LargeImageList.Images.Clear();
                largIconListView1.LargeImageList.ImageSize = new Size(60, 45);
            }

            // directory is set from dateSelected only after the previews have been loaded.
            directory = videofolder + dateSelected.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 读取文件列表
        /// 2016-1-26
        /// </summary>
        private void loadFilesFile()
        {
            // hasrecords becomes true as soon as any listed file exists on disk, even one that
            // ends up without a preview item. It decides whether the no-records message is shown.
            bool hasrecords = false;
            string vfolder = videofolder;

            string thumbsfolder = thumbFolder;
            // Previews are ordered by creation time, and when names repeat, the earliest-created
            // copy is kept.
            displayList.Sort((FileInfo f1, FileInfo f2) => f1.CreationTime.CompareTo(f2.CreationTime));
            displayList = displayList.GroupBy(c => c.Name).Select(c => c.First()).ToList();
            for (int i = 0; i < displayList.Count; i++)
            {
                try
                {
                    FileInfo file = displayList[i];
                    string vname;
                    // The display name is taken from the last '_' part of the file name, or from
                    // the part before it when the name contains '_no'. Example: 'cam_12-30-05.mp4'
                    // gives '12-30-05.mp4'.
                    string[] vs = file.Name.Split('_');

                    if (file.Name.Contains("_no"))
                    {
                        vname = vs[vs.Length - 2];
                    }
                    else
                    {
                        vname = vs[vs.Length - 1];
                    }
                    string srcfile = file.FullName;
                    // A file deleted since lst was read is skipped here, which is how reload drops
                    // deleted items.
                    if (!File.Exists(srcfile))
                    {
                        continue;
                    }
                    // i7 is -1 when the part has no backslash, so the Substring calls below start
                    // at index 0.
                    int i7 = vname.LastIndexOf('\\');
                    hasrecords = true;
                    // Image mode has no thumbnail lookup: the picture itself serves as both the
                    // preview image and the item's file.
                    if (thumbsfolder == null)
                    {
                        int i3 = vname.IndexOf(@".mp4");
                        if (i3 == -1)
                        {
                            i3 = vname.IndexOf(@".jpg");
                        }
                        // Cuts the extension and turns '-' into ':'; for example, '12-30-05.jpg'
                        // becomes '12:30:05'. A name with neither '.mp4' nor '.jpg' leaves i3 at
                        // -1, Substring then throws, and the catch below logs it.
                        vname = vname.Substring(i7 + 1, i3 - i7 - 1);
                        vname = vname.Replace("-", ":");
                        // Sub-items used elsewhere: [1] is the preview image path (read by the
                        // selection handler, getbitmap and deletion), [2] is the media path
                        // (matched against lstDisplay and played), and [3] is the time label.
                        // Index 0 is the empty item text.
                        ListViewItem lvi = new ListViewItem();
                        lvi.SubItems.Add(srcfile);
                        lvi.SubItems.Add(srcfile);
                        lvi.SubItems.Add(vname);
                        // ImageIndex is the number of items in the list at the moment this item is
                        // built.
                        lvi.ImageIndex = this.largIconListView1.Items.Count;
                        mUISync.Execute(() =>
                        {
                            this.largIconListView1.Items.Add(lvi);
                            // Completes a timeline jump into another hour: the clip that heads
                            // lstDisplay is selected and the flag is cleared.
                            if (ischangevideo && lvi.SubItems[2].Text == lstDisplay[0])
                            {
                                largIconListView1.Items[largIconListView1.Items.Count - 1].Selected = true;
                                ischangevideo = false;
                            }

                            // If nothing is selected yet, the first item is selected, which raises
                            // largIconListView1_SelectedIndexChanged to show its preview.
                            if (largIconListView1.SelectedItems.Count == 0)
                            {
                                largIconListView1.Items[0].Selected = true;
                            }
                            // During next-day playback the first callback starts PlayNextDay and
                            // clears the flag, so later items do not restart playback.
                            if (playnextday)
                            {
                                PlayNextDay();
                            }
                            playnextday = false;
                        });
                    }
                    else
                    {
                        // Video mode turns the display name into a 24-hour 'HH:mm' time. Example:
                        // '12-30-05.mp4' is cut to '12-30-05', becomes '12:30:05' and is shown as
                        // '12:30'. A name without a '.' skips the cut.
                        int i3;
                        if (vname.Contains("."))
                        {
                            i3 = vname.IndexOf(@".mp4");
                            if (i3 == -1)
                            {
                                i3 = vname.IndexOf(@".wmv");
                            }
                            vname = vname.Substring(i7 + 1, i3 - i7 - 1);
                        }
                        vname = StringUtil.StrToDate(vname.Replace("-", ":")).ToString("HH:mm");
                        // A zero-length file is opened and closed with the FFmpeg reader; a
                        // failure is logged and the loop goes on. Such a file gets no preview item
                        // below.
                        if (file.Length == 0)
                        {
                            try
                            {
                                VideoFileReader vfr = new VideoFileReader();
                                vfr.Open(srcfile, 0, 0);
                                vfr.Close();
                                vfr.Dispose();
                            }
                            catch (Exception ex)
                            {
                                LogUtil.LogError(ex);
                            }
                        }
                        ListViewItem lvi = new ListViewItem();
                        // The expected thumbnail mirrors the media path under the thumbs folder,
                        // with a .jpg extension.
                        string fileth = srcfile.Replace(vfolder, thumbsfolder).Replace(".mp4", ".jpg").Replace(".wmv", ".jpg");
                        // When that file is missing, a thumbnail is chosen from the same folder by
                        // creation time.
                        if (!File.Exists(fileth))
                        {
                            List<FileInfo> lstfile = new List<FileInfo>();
                            // Changes the process-wide current directory to the thumbnail folder
                            // before listing it.
                            Directory.SetCurrentDirectory(Directory.GetParent(fileth).FullName);
                            DirectoryInfo testfolder = new DirectoryInfo(Directory.GetCurrentDirectory());
                            FileInfo[] testfiles = testfolder.GetFiles();
                            if (testfiles.Length != 0)
                            {
                                foreach (FileInfo f in testfiles)
                                {
                                    // A thumbnail created 0 to 10 minutes after the media file
                                    // becomes the candidate; the last such file in listing order
                                    // is kept.
                                    if (f.CreationTime - file.CreationTime >= TimeSpan.FromMinutes(0) && f.CreationTime - file.CreationTime <= TimeSpan.FromMinutes(10))
                                    {
                                        fileth = f.FullName;
                                    }
                                    lstfile.Add(f);
                                }
                                int i11 = 0;
                                // Every listed file was added to lstfile, so this branch runs
                                // whenever the folder has files, and its result replaces the
                                // candidate above. The result is the earliest thumbnail created at
                                // or after the media file, or the newest one when all are older.
                                // Example: thumbnails at -5, +2 and +8 minutes give the +2 one.
                                if (testfiles.Length == lstfile.Count)
                                {
                                    lstfile.Sort((FileInfo f1, FileInfo f2) => f1.CreationTime.CompareTo(f2.CreationTime));
                                    for (int a = 0; a < lstfile.Count; a++)
                                    {
                                        if (lstfile[a].CreationTime >= file.CreationTime)
                                        {
                                            i11 = a;
                                            break;
                                        }
                                        else
                                        {
                                            i11 = a;
                                        }
                                    }
                                    fileth = lstfile[i11].FullName;
                                }
                            }
                        }

                        // Only non-empty files get preview items, with the thumbnail as [1] and
                        // the media file as [2].
                        if (file.Length > 0)
                        {
                            if (!(vname.Contains("_no")))
                            {
                                lvi.SubItems.Add(fileth);
                                lvi.SubItems.Add(srcfile);
                                lvi.SubItems.Add(vname);
                                lvi.ImageIndex = this.largIconListView1.Items.Count;
                                mUISync.Execute(() =>
                                {
                                    this.largIconListView1.Items.Add(lvi);
                                    if (ischangevideo && lvi.SubItems[2].Text == lstDisplay[0])
                                    {
                                        largIconListView1.Items[largIconListView1.Items.Count - 1].Selected = true;
                                        ischangevideo = false;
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
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
            // The camera's file list is saved after every preview load.
            cw.SaveFileList();
            // Final UI step. It releases isloading, reports an empty result (with a different text
            // when dateSelected is before today) and focuses the preview list.
            mUISync.Execute(() =>
            {
                if (isloading == true)
                {
                    isloading = false;
                }
                if (!hasrecords)
                {
                    if (dateSelected < DateTime.Now.Date)
                    {
                        MessageBoxGalriTra.Show(this, AppResource.NoearlyRecords);
                    }
                    else
                    {
                        MessageBoxGalriTra.Show(this, AppResource.NoRecords);
                    }
                }
                selectListView();
            });

            // displayList is emptied so the next load starts from a fresh selection.
            displayList.Clear();
        }

        /// <summary>
        /// Loads the item's preview image, held in sub-item [1].
        /// </summary>
        private Bitmap getbitmap(ListViewItem item)
        {
            return getbitmap(item.SubItems[1].Text);
        }
        /// <summary>
        /// Returns the picture at imgpath. If the file is missing or unreadable, it returns
        /// notfound.jpg from the app's WebServerRoot folder, or null if that fails too; load errors
        /// are swallowed.
        /// </summary>
        private Bitmap getbitmap(string imgpath)
        {
            Bitmap bitmap = null;
            try
            {
                if (File.Exists(imgpath))
                {
                    bitmap = new Bitmap(imgpath);
                }
            }
            catch
            {
            }

            if (bitmap == null)
            {
                try
                {
                    bitmap = new Bitmap(Program.AppPath + @"WebServerRoot\notfound.jpg");
                }
                catch
                {
                }
            }
            return bitmap;
        }

        #endregion

        /// <summary>
        /// Refresh: clears all three lists and rescans from the year level.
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
        /// 全选
        /// 2015-12-17
        /// </summary>
        private void selectAll()
        {
            // Select-all acts only while the preview list has focus.
            if (this.largIconListView1.Focused)
            {
                largIconListView1.SelectAllItem();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedMedia();

        }
        /// <summary>
        /// 删除方法
        /// 2015-12-17
        /// </summary>
        private void DeleteSelectedMedia()
        {
            // Focuses the preview list, deletes the selected items after a Yes answer, and
            // rebuilds the previews with reload.
            selectListView();
            if (this.largIconListView1.SelectedItems.Count > 0)
            {
                if (MessageBoxGalriTra.Show(this, AppResource.AreyousureDeleteVideos, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Image mode deletes [1], which there is the picture itself; video mode
                    // deletes both the thumbnail [1] and the media file [2].
                    if (thumbFolder == null)
                    {
                        foreach (ListViewItem item in this.largIconListView1.SelectedItems)
                        {
                            FileOperations.Delete(item.SubItems[1].Text);
                        }
                        reload();
                    }
                    else
                    {
                        foreach (ListViewItem item in this.largIconListView1.SelectedItems)
                        {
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
        /// Escape undoes the hidden-controls state that MouseLeftButtonDown sets on the player.
        /// KeyPreview lets the form see the key before its child controls do.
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
                    // An 'Open' close-button image means the list panels are hidden (see
                    // btnClose_Click). The video gets its 80-pixel bottom margin back and the
                    // button is shown again.
                    if (controlWPFPlayer1.btnClose.ImageSource.Contains("Open"))
                    {
                        controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(20, 0, 20, 80);
                        controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Visible;
                    }
                    controlWPFPlayer1.ishide = false;
                }
            }
        }

        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            // Nothing happens until a day is chosen; the folder path is built from yearselect and
            // the 'MM/dd' text.
            if (daylistselect == null)
            {
                return;
            }
            string[] temp = daylistselect.Split('/');
            string day = yearselect + "-" + temp[0] + "-" + temp[1];
            if (!Directory.Exists(videofolder + day))
            {
                MessageBoxGalriTra.Show(this, "The folder is not exist.");
                return;
            }
            TALRORO.Common.Util.BrowserUtil.OpenFolderByIE(videofolder + day);
        }

        #region MyRegion
        /// <summary>
        /// Starts playback of lstvideos in the embedded player from startindex. Handlers are
        /// removed before they are added, so repeated calls leave one subscription each.
        /// continousplay only records CameraWindow in CameraControl. Errors are shown in a message
        /// box.
        /// </summary>
        private void playList(List<string> lstvideos, bool continousplay = false, int startindex = 0)
        {
            try
            {
                if (controlWPFPlayer1 != null)
                {
                    controlWPFPlayer1.StopPlayer();
                }
                controlWPFPlayer1.Width = elementHost1.Width;
                controlWPFPlayer1.Height = elementHost1.Height;
                controlWPFPlayer1.TimeLineChange -= controlWPFPlayer1_TimeLineChange;
                controlWPFPlayer1.VideoHourChange -= PlayTimeChange;
                controlWPFPlayer1.VideoDayChange -= PlayDayChange;
                controlWPFPlayer1.pb.MouseDown -= MouseLeftButtonDown;
                controlWPFPlayer1.TimeLineChange += controlWPFPlayer1_TimeLineChange;
                controlWPFPlayer1.VideoHourChange += PlayTimeChange;
                controlWPFPlayer1.VideoDayChange += PlayDayChange;
                controlWPFPlayer1.pb.MouseDown += MouseLeftButtonDown;
                PlayList = lstvideos;
                if (continousplay)
                {
                    CameraControl = CameraWindow;
                }
                StartIndex = startindex;
                StartPlay();
            }
            catch (Exception ex)
            {
                MessageBoxGalriTra.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// In full screen, a left click on the player toggles its controls, its timeline canvases
        /// and, when the lists are hidden, its close button between hidden and visible; ishide
        /// tracks the state.
        /// </summary>
        private void MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // A fullscreen button still showing 'Resize-to-fullscreen' means the form is at normal
            // size, where clicks toggle nothing.
            if (controlWPFPlayer1.btnFullScreen.NormalImage.Contains("Resize-to-fullscreen"))
            {
                return;
            }
            // isclick is set while a toggle is running; a click that arrives meanwhile is ignored.
            if (controlWPFPlayer1.isclick)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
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
                    if (controlWPFPlayer1.btnClose.ImageSource.Contains("Open"))
                    {
                        controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(20, 0, 20, 80);
                        controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Visible;
                    }
                    controlWPFPlayer1.ishide = false;
                }
                else
                {
                    controlWPFPlayer1.videoset.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.btnFullScreen.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.btnShare.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.txtTime.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.RulerCanvas.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.LineCanvas.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.PointCanvas.Visibility = System.Windows.Visibility.Hidden;
                    if (controlWPFPlayer1.btnClose.ImageSource.Contains("Open"))
                    {
                        controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                        controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Hidden;
                    }
                    controlWPFPlayer1.ishide = true;
                }
                controlWPFPlayer1.isclick = false;
            }
        }


        /// <summary>
        /// Raised by the player at the end of a day. If a later day is listed, playnextday is set
        /// and that day is selected; this loads its hours (first hour chosen) and previews, and the
        /// first preview added calls PlayNextDay. On the last listed day only the flag is cleared.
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
        /// Builds a queue from lstDisplay starting at the selected preview's media path and plays
        /// it. Example: with a queue a, b, c, d and c selected, c and d are played. When no entry
        /// matches, the queue is empty.
        /// </summary>
        public void PlayNextDay()
        {
            List<string> li = new List<string>();
            bool isadd = false;
            for (int i = 0; i < lstDisplay.Count; i++)
            {
                if (!isadd)
                {

                    if (lstDisplay[i] == largIconListView1.SelectedItems[0].SubItems[2].Text)
                    {
                        isadd = true;
                        li.Add(lstDisplay[i]);
                    }
                }
                else
                {
                    li.Add(lstDisplay[i]);
                }
            }
            playList(li, false, 0);
        }
        /// <summary>
        /// Raised when playback moves into another hour. It moves the year, month and day combos
        /// and the hour list to the playing file's start time. Each change raises that control's
        /// selection handler, which returns at once while isloading is set.
        /// </summary>
        public void PlayTimeChange(object sender, EventArgs e)
        {
            FileInfo file = new FileInfo(controlWPFPlayer1.VideoSource);
            string hour = VideoFileStartTime.GetVideoFileStartTime(file.Name).ToString("hh tt");
            string day = VideoFileStartTime.GetVideoFileStartTime(file.Name).ToString("MM/dd");
            // The start time is derived again for each comparison. A combo is changed only when
            // its value differs and a matching item exists.
            if (VideoFileStartTime.GetVideoFileStartTime(file.Name).Year.ToString() != comYear.SelectedItem.ToString())
            {
                for (int i = 0; i < comYear.Items.Count; i++)
                {
                    if (VideoFileStartTime.GetVideoFileStartTime(file.Name).Year.ToString() == comYear.Items[i].ToString())
                    {
                        comYear.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (VideoFileStartTime.GetVideoFileStartTime(file.Name).ToString("MM") != comMouth.SelectedItem.ToString())
            {
                for (int i = 0; i < comMouth.Items.Count; i++)
                {
                    if (VideoFileStartTime.GetVideoFileStartTime(file.Name).ToString("MM") == comMouth.Items[i].ToString())
                    {
                        comMouth.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (VideoFileStartTime.GetVideoFileStartTime(file.Name).ToString("dd") != comDay.SelectedItem.ToString())
            {
                for (int i = 0; i < comDay.Items.Count; i++)
                {
                    if (VideoFileStartTime.GetVideoFileStartTime(file.Name).ToString("dd") == comDay.Items[i].ToString())
                    {
                        comDay.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Selecting the new hour runs listView2_SelectedIndexChanged, which rebuilds the
            // queue, the timeline data and the previews for that hour.
            if (hour != listView2.SelectedItems[0].Text)
            {
                for (int i = 0; i < listView2.Items.Count; i++)
                {
                    if (hour == listView2.Items[i].Text)
                    {
                        listView2.Items[i].Selected = true;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Handles a jump on the player's timeline. lstDisplay becomes the files of lst from the
        /// first one starting at or after the chosen time, and playback restarts from there. A
        /// target in the shown hour just selects the matching preview; a target in another hour
        /// goes through listView2 with ischangevideo set.
        /// </summary>
        public void controlWPFPlayer1_TimeLineChange(object sender, EventArgs e)
        {
            string selecthour = listView2.SelectedItems[0].Text;
            // The chosen time is TimeLineStartTime minus 15 minutes plus ChangeSecond. Example: a
            // timeline start of 10:00 and ChangeSecond 600 give 09:55.
            DateTime selectstart = controlWPFPlayer1.TimeLineStartTime.AddMinutes(-15).AddSeconds(controlWPFPlayer1.ChangeSecond);
            if (selectstart == DateTime.MinValue)
            {
                return;
            }
            DateTime realstart = DateTime.MinValue;
            lstDisplay.Clear();
            bool isadd = false;
            // realstart stops updating at the first match, so afterwards it holds that file's
            // start. With no match it holds the last file's start and the queue stays empty.
            for (int i = 0; i < lst.Count; i++)
            {
                if (isadd)
                {
                    lstDisplay.Add(lst[i].FullName);
                }
                else
                {
                    realstart = VideoFileStartTime.GetVideoFileStartTime(lst[i].Name);
                    if (realstart >= selectstart)
                    {
                        lstDisplay.Add(lst[i].FullName);
                        isadd = true;
                    }
                }
            }
            string realhour = realstart.ToString("hh tt");
            if (lstDisplay.Count == 0)
            {
                return;
            }
            // Selecting the preview does not interrupt playback, because
            // largIconListView1_SelectedIndexChanged returns early unless the player reports
            // IsEnd.
            if (realhour == selecthour)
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
                // For another hour, changhour and ischangevideo tell three handlers what to do:
                // the hour handler keeps this queue, GetVideocount uses this hour, and the preview
                // loader selects lstDisplay[0].
                for (int i = 0; i < listView2.Items.Count; i++)
                {
                    if (listView2.Items[i].Text == realhour)
                    {
                        changhour = realhour;
                        ischangevideo = true;
                        listView2.Items[i].Selected = true;
                        break;
                    }
                }
            }
            // Playback starts right away with the new queue, without waiting for the previews.
            playList(lstDisplay, false, 0);
        }


        /// <summary>
        /// The fullscreen button switches the form between the primary screen's full bounds at
        /// (0,0) and 856x642 at the saved position. The button image records which state is
        /// current.
        /// </summary>
        public void FormDoubleClick(object sender, EventArgs e)
        {
            if (controlWPFPlayer1.btnFullScreen.NormalImage.Contains("Resize-to-fullscreen"))
            {
                hidePanels(true);
                normallocation = this.Location;
                this.Location = new Point(0, 0);
                this.Width = Screen.PrimaryScreen.Bounds.Width;
                this.Height = Screen.PrimaryScreen.Bounds.Height;
                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-normal");
            }
            else
            {
                hidePanels(false);
                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-fullscreen");
                this.Location = normallocation;
                // 856x642 are the same numbers as the designer's client size and minimum size.
                this.Width = 856;
                this.Height = 642;
            }
        }

        /// <summary>
        /// isfull true restores the list panels and anchors the player host again; false hides the
        /// panels, docks the host to fill the form and sets isfullscreen.
        /// </summary>
        public void OnFullscreen(bool isfull)
        {
            if (isfull)
            {
                hidePanels(false);
                this.borderPanel2.Visible = true;
                this.listView2.Visible = true;
                this.listView1.Visible = true;
                this.largIconListView1.Visible = true;
                borderPanel3.Visible = true;
                borderPanel4.Visible = true;
                isfullscreen = false;
                elementHost1.Dock = DockStyle.None;
                elementHost1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right;
            }
            else
            {
                hidePanels(true);
                this.borderPanel2.Visible = false;
                this.listView2.Visible = false;
                this.listView1.Visible = false;
                this.largIconListView1.Visible = false;
                borderPanel3.Visible = false;
                borderPanel4.Visible = false;
                isfullscreen = true;
                elementHost1.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Rebuilds lstTimeLine for the hour being shown: changhour during a timeline jump,
        /// otherwise the selected hour. A file is included when its start plus or minus 15 minutes
        /// falls in that hour. For '10 AM', starts from 09:45 up to just before 11:15 qualify.
        /// </summary>
        private void GetVideocount()
        {
            string hour;
            if (ischangevideo)
            {
                hour = changhour;
            }
            else {
                hour = listView2.SelectedItems[0].Text;
            }
            lstTimeLine.Clear();
            foreach (FileInfo file in lst)
            {
                DateTime date = VideoFileStartTime.GetVideoFileStartTime(file.Name);
                Videolist vl = new Videolist();
                // Second is the clip length, estimated as last write time minus the derived start,
                // in whole seconds; Videotime is the start.
                vl.Second = (int)(file.LastWriteTime - date).TotalSeconds;
                vl.Videotime = date;
                // The labels carry no date, which works because lst holds the files of a single
                // day.
                if (date.AddMinutes(15).ToString("hh tt") == hour || date.AddMinutes(-15).ToString("hh tt") == hour)
                {
                    lstTimeLine.Add(vl);
                }
            }
        }

        /// <summary>
        /// Plays from the selected preview to the end of lstDisplay; the player's start button is
        /// also wired to this handler.
        /// </summary>
        private void largIconListView1_DoubleClick(object sender, EventArgs e)
        {
            if (largIconListView1.SelectedItems.Count > 0)
            {
                // Image mode: the pictures of lstDisplay are shown as a slideshow.
                if (thumbFolder == null)
                {
                    using (FormImageView view = new FormImageView(this))
                    {
                        view.ShowDialog(this);
                    }
                    return;
                }
                List<string> li = new List<string>();
                bool isadd = false;
                for (int i = 0; i < lstDisplay.Count; i++)
                {
                    if (!isadd)
                    {

                        if (lstDisplay[i] == largIconListView1.SelectedItems[0].SubItems[2].Text)
                        {
                            isadd = true;
                            li.Add(lstDisplay[i]);
                        }
                    }
                    else
                    {
                        li.Add(lstDisplay[i]);
                    }
                }
                playList(li, false, 0);
            }
        }

        /// <summary>
        /// 双击播放
        /// </summary>
        /// <param name="num"></param>
        private void largIconListView1_Changeplay(int num)
        {
            // Same as the double-click path, but for the item at index num, which must be a valid
            // index into the preview list. Image mode starts a process for the picture file with
            // the given argument string instead of opening FormImageView.
            if (largIconListView1.SelectedItems.Count > 0)
            {
                if (thumbFolder == null)
                {
                    string currentpath = largIconListView1.Items[num].SubItems[1].Text;
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = currentpath;
                    startInfo.Arguments = "rundll32.exe C://WINDOWS//system32//shimgvw.dll,ImageView_Fullscreen";
                    startInfo.WindowStyle = ProcessWindowStyle.Normal;
                    Process p = new Process();
                    p.StartInfo = startInfo;
                    p.Start();
                    p.Dispose();
                }
                else
                {
                    List<string> li = new List<string>();
                    bool isadd = false;
                    for (int i = 0; i < lstDisplay.Count; i++)
                    {
                        if (!isadd)
                        {

                            if (lstDisplay[i] == largIconListView1.Items[num].SubItems[2].Text)
                            {
                                isadd = true;
                                li.Add(lstDisplay[i]);
                            }
                        }
                        else
                        {
                            li.Add(lstDisplay[i]);
                        }
                    }
                    playList(li, false, 0);
                }

            }
        }

        /// <summary>
        /// Shows the selected preview in the player without playing it. It loads the preview image,
        /// sets the player's source to the media file, and draws the timeline scale, the line and
        /// the clip's start point.
        /// </summary>
        private void largIconListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (largIconListView1.SelectedItems.Count == 0)
                {
                    return;
                }
                // While the player exists and has not ended, selection changes leave playback
                // alone. This lets timeline jumps and newly added previews select items during
                // playback.
                if ((controlWPFPlayer1 != null) && (!controlWPFPlayer1.IsEnd))
                {
                    return;
                }
                if (controlWPFPlayer1 != null)
                {
                    controlWPFPlayer1.StopPlayer();
                }
                else
                {
                    // The player is created on the first selection. It is placed in the element
                    // host, its buttons and full-screen exit event are wired, it receives
                    // lstTimeLine, and the 100 ms size timer starts.
                    controlWPFPlayer1 = new ControlWPFPlayer();
                    this.elementHost1.Child = controlWPFPlayer1;
                    controlWPFPlayer1.isend = true;
                    controlWPFPlayer1.formHost.Visibility = System.Windows.Visibility.Hidden;
                    controlWPFPlayer1.btnStart.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.img.Visibility = System.Windows.Visibility.Visible;
                    controlWPFPlayer1.videolength = length;
                    controlWPFPlayer1.btnStart.Click += largIconListView1_DoubleClick;
                    controlWPFPlayer1.btnFullScreen.Click += FormDoubleClick;
                    controlWPFPlayer1.btnClose.Click += btnClose_Click;
                    controlWPFPlayer1.OutofFullScreen += FullToNormal;
                    controlWPFPlayer1.ListVideoCounts = lstTimeLine;
                    watchtimer.Interval = 100;
                    watchtimer.Tick += new EventHandler(timer_Tick);
                    watchtimer.Start();
                }
                controlWPFPlayer1.formHost.Visibility = System.Windows.Visibility.Hidden;
                BitmapImage bitimage = new BitmapImage();
                bitimage.BeginInit();
                // BitmapCacheOption.OnLoad decodes the whole image during EndInit instead of when
                // the image is first used.
                bitimage.CacheOption = BitmapCacheOption.OnLoad;
                bitimage.UriSource = new Uri(largIconListView1.SelectedItems[0].SubItems[1].Text);
                bitimage.EndInit();
                controlWPFPlayer1.img.Source = bitimage;
                controlWPFPlayer1.img.Visibility = System.Windows.Visibility.Visible;
                controlWPFPlayer1.videoSource = largIconListView1.SelectedItems[0].SubItems[2].Text;
                controlWPFPlayer1.Width = elementHost1.Width;
                controlWPFPlayer1.Height = elementHost1.Height;
                controlWPFPlayer1.DrawScale();
                controlWPFPlayer1.DrawLine();
                FileInfo file = new FileInfo(largIconListView1.SelectedItems[0].SubItems[2].Text);
                // Start point = the media file's last write time minus videolength seconds; it
                // marks the clip on the timeline.
                DateTime dt = file.LastWriteTime.AddSeconds(-controlWPFPlayer1.videolength);
                controlWPFPlayer1.DrawPoint(dt);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Raised by the player when it leaves full screen. It restores the panels, the button
        /// image, the saved position and the 856x642 size, but only while the form is full screen.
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
        /// Opens the file with Process.Start, so the system's associated program plays it. A
        /// missing file and a failed start each show their own message.
        /// </summary>
        public void PlayMedia(string movie)
        {
            if (!System.IO.File.Exists(movie))
            {
                MessageBoxGalriTra.Show(this, string.Format(AppResource.NotFoundMovie, movie));
                return;
            }
            try
            {
                Process.Start(movie);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                MessageBoxGalriTra.Show(this, AppResource.NotFoundPlayer);
            }
        }

        /// <summary>
        /// The tooltip says view image or play video depending on the mode. It appears at the last
        /// position recorded by largIconListView1_MouseMove, which the designer also wires to the
        /// form, pnlDays and borderPanel2.
        /// </summary>
        private void largIconListView1_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;

            Point tips = tooltipPosition;
            string text;
            if (thumbFolder == null)
            {
                text = AppResource.ViewImage;
            }
            else
            {
                text = AppResource.PlayVideo;
            }
            toolTip1.Show(text, this.largIconListView1, tips.X, tips.Y, 1000);
            toolTip1.SetToolTip(this.largIconListView1, text);
        }

        #endregion


        private void pnlDays_MouseLeave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gives keyboard focus to the preview list.
        /// </summary>
        private void selectListView()
        {
            largIconListView1.Select();
        }

        /// <summary>
        /// PlayList reads and writes the player's ListVideoPaths, so the player must exist before
        /// it is used.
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
        /// <summary>
        /// Index in PlayList where StartPlay begins.
        /// </summary>
        public int StartIndex
        {
            get;
            set;
        }
        public CameraWindow CameraControl
        {
            get
            {
                return cameracontrol;
            }
            set
            {
                cameracontrol = value;
            }
        }
        /// <summary>
        /// Keeps the hosted player the same size as the element host. A width change also widens
        /// the progress bar and redraws the scale and line, which depend on the width. Errors are
        /// logged.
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
            catch (Exception ec)
            {
                LogUtil.LogError(ec);
            }
        }
        /// <summary>
        /// Stops any current playback before starting again at StartIndex.
        /// </summary>
        public void StartPlay()
        {
            controlWPFPlayer1.StopPlayer();
            controlWPFPlayer1.StartPlayer(StartIndex);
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
        /// Toggles the list panels. Hiding them gives the player host the whole form width,
        /// starting at borderPanel4's top-left position; showing them places the host to the right
        /// of borderPanel3. Example: with the form 856 wide and borderPanel3 350 wide, the host
        /// sits at x 350 and is 506 wide, its designer size.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (leftlistopen)
            {
                // The button image doubles as state: 'Open' marks hidden lists, which the Escape
                // handler and MouseLeftButtonDown check.
                controlWPFPlayer1.btnClose.ImageSource = "/Resources/MediaPlayer/Open.png";
                this.borderPanel2.Visible = false;
                this.listView2.Visible = false;
                this.listView1.Visible = false;
                this.largIconListView1.Visible = false;
                borderPanel3.Visible = false;
                borderPanel4.Visible = false;
                this.elementHost1.Width = this.Width;
                this.elementHost1.Location = borderPanel4.Location;
                leftlistopen = false;
                return;
            }
            else
            {
                controlWPFPlayer1.btnClose.ImageSource = "/Resources/MediaPlayer/Close.png";
                this.borderPanel2.Visible = true;
                this.listView2.Visible = true;
                this.listView1.Visible = true;
                this.largIconListView1.Visible = true;
                borderPanel3.Visible = true;
                borderPanel4.Visible = true;
                leftlistopen = true;
                this.elementHost1.Location = new Point(borderPanel3.Width, borderPanel4.Location.Y);
                this.elementHost1.Width = this.Width - borderPanel3.Width;
            }

        }

        /// <summary>
        /// Shuts down playback. It closes fwp if it is still open, stops the player, detaches every
        /// handler this form added to it, drops the references, disposes the host, stops the size
        /// timer and clears the previews.
        /// </summary>
        private void FormHistoryRecords_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (fwp != null && !fwp.IsDisposed)
            {
                fwp.Close();
            }
            if (controlWPFPlayer1 != null)
            {
                controlWPFPlayer1.StopPlayer();
                controlWPFPlayer1.btnStart.Click -= largIconListView1_DoubleClick;
                controlWPFPlayer1.btnFullScreen.Click -= FormDoubleClick;
                controlWPFPlayer1.btnClose.Click -= btnClose_Click;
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
            // Forces a full garbage collection once the player has been released.
            GC.Collect();
        }
        /// <summary>
        /// 使用浏览器查看录像
        /// 2017-07-06
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnView_Click(object sender, EventArgs e)
        {
            // Hands viewing in the browser over to the camera window.
            cw.ViewHistoryByBrownser();
        }

        /// <summary>
        /// Remembers the pointer position for the preview tooltip.
        /// </summary>
        private void largIconListView1_MouseMove(object sender, MouseEventArgs e)
        {
            tooltipPosition = e.Location;
        }
    }
}
