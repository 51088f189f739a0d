/*
 * Lets the user browse the account's cloud cameras as thumbnail tiles, 20 per page, filter them by
 * name, delete one, or pick one's name to hand back. Each constructor starts the camera-list
 * request, and its callback fills cloudCameras, loads the first page's thumbnails, selects an item
 * and builds the page combo box. Selecting a page in Pagebox, directly or through the arrow
 * images, calls updateCameraList. That method renders the page's slice of searchCameras, or of
 * cloudCameras when searchCameras is empty. Thumbnails are cached in imageList1 by camera name,
 * and their pixel sizes are kept in bitmaplist; the owner-drawn listView1 reads both to paint each
 * tile. The public fields isEnableAddCamera and newCameraName carry the outcome out of the form.
 */
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Video.onvif;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Misc;
using SecCamSystem.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.IO;
using WCFLibrary;

namespace SecCamSystem.Forms
{
    public partial class FormDeleteCloudCamera : FormBase
    {
        /// <summary>
        /// Name to preselect once the first list arrives; only the string constructor sets it, and
        /// null or empty means the first item gets selected.
        /// </summary>
        string selectCameraName;
        /// <summary>
        /// Set to true after a successful delete or a Select; nothing in this form sets it back to
        /// false.
        /// </summary>
        public bool isEnableAddCamera;
        /// <summary>
        /// The chosen camera name, assigned only by btoverwrite_Click just before the form closes.
        /// </summary>
        public string newCameraName;
        /// <summary>
        /// Optional camera whose names btoverwrite_Click overwrites; it stays null when the string
        /// constructor is used.
        /// </summary>
        objectsCamera objCamera;
        /// <summary>
        /// Full camera list from the server; successful deletes also remove the matching entry here
        /// so paging stays in step without refetching.
        /// </summary>
        public List<TALRORO.WindowsPhoneDataEntities.MOD.ObjItem> cloudCameras = new List<TALRORO.WindowsPhoneDataEntities.MOD.ObjItem>();
        /// <summary>
        /// Matches of the last search; when it is empty, updateCameraList falls back to
        /// cloudCameras, so "no search" and "search with no hits" look alike there.
        /// </summary>
        public List<TALRORO.WindowsPhoneDataEntities.MOD.ObjItem> searchCameras = new List<TALRORO.WindowsPhoneDataEntities.MOD.ObjItem>();

        /// <summary>
        /// Leaves selectCameraName null, so the callback of getCloudCameraList selects the first
        /// item.
        /// </summary>
        public FormDeleteCloudCamera(objectsCamera oc)
        {
            InitializeComponent();
            getCloudCameraList();
            objCamera = oc;
        }    

        public FormDeleteCloudCamera(string cameraname ="")
        {
            InitializeComponent();
            selectCameraName = cameraname;
            getCloudCameraList();
        }

        /// <summary>
        /// Text of SubItems[2] of the selected item, kept across DrawItem calls so every tile
        /// compares against the same selection.
        /// </summary>
        string selectsub;
        /// <summary>
        /// Pixel size of each cached thumbnail keyed by camera name, with X holding the width and Y
        /// the height; SortedDictionary.Add throws on a repeated key.
        /// </summary>
        SortedDictionary<string, Point> bitmaplist = new SortedDictionary<string, Point>();


        /// <summary>
        /// Requests the root camera list and, in the callback, fills cloudCameras, downloads
        /// thumbnails for at most the first 20 cameras, restores the selection and sets up paging.
        /// </summary>
        void getCloudCameraList()
        {
            // The 150x130 ImageSize gives the tiles their size in large-icon view; the images
            // themselves are kept in imageList1 and looked up by name in DrawItem.
            var _imageList1 = new ImageList();
            _imageList1.ImageSize = new Size(150, 130);
            listView1.LargeImageList = _imageList1;
            MainForm.thisform.ShowMessage(string.Format("Getting Camera list ...", ""));
            APIUtil.Instance.APIGetCameraList("/", (_retCloudCameras) =>
            {
                try
                {
                    if (_retCloudCameras.Result)
                    {
                        cloudCameras = _retCloudCameras.ObjValue;
                        // Pages of 20, rounded up; for example, 45 cameras give 45/20 = 2.25,
                        // which rounds to 3 pages.
                        int page = (int)Math.Ceiling((decimal)cloudCameras.Count / 20);
                        foreach (var camera in cloudCameras)
                        {                           
                            // SubItems[0] is the item's own empty text, SubItems[1] the raw camera
                            // name used as the cache key and for selection, and SubItems[2..4] the
                            // three caption lines that DrawItem prints.
                            var lvi = new ListViewItem();
                            var url = string.Format("https://thumbs.example/{0}?sesID={1}&height=108&width=183&objPath={2}", "/API/Camera/GetCameraThumbnail.ashx", TALRORO.Common.WellaNoSystem.Instance.SessionID, camera.ObjPath);
                            lvi.SubItems.Add(camera.ObjName);
                            lvi.SubItems.Add("Camera Name: " + camera.ObjName);
                            lvi.SubItems.Add("Size: " + camera.FormatedSize);
                            lvi.SubItems.Add("Last Activity: " + camera.FormatedModifyTime);
                            // ImageIndex is set by position, but DrawItem finds the image by
                            // camera name instead.
                            lvi.ImageIndex = listView1.Items.Count;
                            // A blank 183x108 bitmap stays in place when the download below fails,
                            // so the tile still gets a cache entry and a size.
                            var bmp = new Bitmap(183, 108);
                            try
                            {
                                // Downloads one thumbnail per camera, one request after another,
                                // before the item is added.
                                Stream stream = WebRequest.Create(url).GetResponse().GetResponseStream();
                                bmp = (Bitmap)Image.FromStream(stream); //<-- Converted to Bitmap
                            }
                            catch (Exception ex) { LogUtil.LogError(ex); }

                            mUISync.Execute(() =>
                            {
                                // Stores the bitmap's width and height, not a position; DrawItem
                                // uses them to size and center the image.
                                var location = new Point(bmp.Width, bmp.Height);
                                bitmaplist.Add(camera.ObjName, location);
                                imageList1.Images.Add(camera.ObjName,bmp);
                                listView1.Items.Add(lvi);
                            });

                            // Only the first page is filled here; the thumbnails for later pages
                            // are fetched by updateCameraList when those pages are shown.
                            if (listView1.Items.Count >= 20)
                            { 
                                break;
                            }
                        }
                        mUISync.Execute(() =>
                        {
                            // Prefers the item whose raw name equals selectCameraName and
                            // otherwise falls back to the first item, so Delete and Select have a
                            // target at once.
                            if (listView1.SelectedItems.Count == 0)
                            {
                                if (!string.IsNullOrEmpty(selectCameraName))
                                {
                                    for (int i = 0; i < listView1.Items.Count; i++)
                                    {
                                        if (listView1.Items[i].SubItems[1].Text == selectCameraName)
                                        {
                                            listView1.Items[i].Selected = true;
                                            
                                        }
                                    }
                                 }
                                if (listView1.SelectedItems.Count == 0 && listView1.Items.Count > 0)
                                {
                                    listView1.Items[0].Selected = true;
                                }
                            }
                            MainForm.thisform.HideMessage();
                            // Builds entries such as "1/3", "2/3", "3/3". Setting SelectedIndex to
                            // 0 raises Pagebox_SelectedIndexChanged, which sets the arrow states
                            // and redraws page 0 through updateCameraList. With one page, the
                            // combo and arrows are hidden instead.
                            if (page>1)
                            {
                                for (int i = 1; i <= page; i++)
                                {
                                    this.Pagebox.Items.Add(i.ToString() + "/" + page.ToString());
                                }
                                Pagebox.SelectedIndex = 0;
                            }
                            else
                            {
                                pbprecamera.Visible = false;
                                Pagebox.Visible = false;
                                pbNextCamera.Visible = false;                            
                            }
                            
                        });
                    }
                    else
                    {
                        mUISync.Execute(() =>
                        {
                            MainForm.thisform.HideMessage();
                        });
                    }
                }
                catch (Exception ex) {
                    // Any exception in the callback still hides the progress message so the main
                    // form is not left showing it.
                    MainForm.thisform.HideMessage();
                    LogUtil.LogError(ex);
                }
            });            
        }        
        /// <summary>
        /// Paints each tile: the thumbnail centered above a 45-pixel text band, then three 15-pixel
        /// caption lines in that band, highlighted when the tile matches the selected item.
        /// </summary>
        private void listView1_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;

                int x = e.Item.Bounds.Left;
                int y = e.Item.Bounds.Top;
                int width = e.Item.Bounds.Width;
                int height = e.Item.Bounds.Height;

                Bitmap bmp = null;
                Rectangle rect;
                if (imageList1.Images[e.Item.SubItems[1].Text] != null)
                {
                    bmp = (Bitmap)imageList1.Images[e.Item.SubItems[1].Text];

                    // Centers the cached image in the area above the band, with 10 pixels trimmed
                    // from the width. For example, 200x200 bounds and a 183x108 image give x1 = x
                    // + (190-183)/2 = x+3 and y1 = y + (155-108)/2 = y+23.
                    int x1 = x + (width-10 - bitmaplist[e.Item.SubItems[1].Text].X)/2;
                    int y1 = y + (height - 45 - bitmaplist[e.Item.SubItems[1].Text].Y) /2;
                    rect = new Rectangle(x1, y1, bitmaplist[e.Item.SubItems[1].Text].X, bitmaplist[e.Item.SubItems[1].Text].Y);
                }
                else {
                    // No cached image for this name, so a local placeholder file is stretched over
                    // the whole area above the text band.
                    bmp = new Bitmap(Program.AppPath + @"WebServerRoot\notfound.jpg");
                    rect = new Rectangle(x, y , width-10, height - 45);
                }
                
                g.DrawImage(bmp, rect);


                Font font = new Font("Tahoma", 8, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

                // Item text
                StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;

                // The band is the bottom 45 pixels of the tile, with the same 10-pixel width trim
                // as the image.
                RectangleF textRect = new RectangleF(x, y + height - 45, width-10, 45);
                // Refreshes selectsub whenever a selection exists; if nothing is selected, the
                // last value is kept.
                if (e.Item.ListView.SelectedItems.Count > 0)
                {
                    selectsub = e.Item.ListView.SelectedItems[0].SubItems[2].Text;
                }
                // The selected tile gets a blue band with white text; other tiles use the item's
                // ForeColor on no fill.
                if (selectsub == e.Item.SubItems[2].Text)
                {
                    g.FillRectangle(new SolidBrush(Color.DodgerBlue), textRect);
                    for (int sunIndex = 2; sunIndex < e.Item.SubItems.Count; sunIndex++)
                    {
                        // Lines stack upward from the bottom; with 5 subitems, indexes 2, 3 and 4
                        // start at height-45, height-30 and height-15, which fills the band
                        // exactly.
                        textRect = new RectangleF(x, y + height - 15 * (e.Item.SubItems.Count - sunIndex), width-10, 15);
                        g.DrawString(e.Item.SubItems[sunIndex].Text, font, new SolidBrush(Color.White), textRect, sf);
                    }
                }
                else
                {
                    for (int sunIndex = 2; sunIndex < e.Item.SubItems.Count; sunIndex++)
                    {
                        textRect = new RectangleF(x, y + height - 15 * (e.Item.SubItems.Count - sunIndex), width - 10, 15);
                        g.DrawString(e.Item.SubItems[sunIndex].Text, font, new SolidBrush(e.Item.ForeColor), textRect, sf);
                    }
                }

                if (bmp != null) bmp.Dispose();
                g.Dispose();
            }
            catch (Exception ex) {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes the selected camera's cloud folder after a password check, which is skipped when
        /// FormSecurePassword.Checked is already true. On success it updates both local lists,
        /// refreshes the account (and the license when isuselicense is set), then rebuilds paging
        /// and the visible page.
        /// </summary>
        private void btdelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (listView1.SelectedItems.Count == 0)
                {
                    MessageBoxGalriTra.Show(this, "Please select a camera.", "error");
                    return;
                }
                var cameraname = listView1.SelectedItems[0].SubItems[1].Text;

                bool checkedpassword = FormSecurePassword.Checked;
                if (!checkedpassword)
                {
                    var formSecurePassword = new FormSecurePassword();
                    formSecurePassword.CameraName = cameraname;
                    checkedpassword = formSecurePassword.ShowDialog(this) == DialogResult.OK;

                }
                if (checkedpassword)
                {
                    MainForm.thisform.ShowMessage(string.Format(SecCamSystem.Resources.AppResource.Mainform_DeleteCamera, cameraname));
                    try
                    {
                        // The folder path is the camera name after a backslash.
                        APIUtil.Instance.APIDeleteFolder(@"\" + cameraname, true, (_retCloudCameras) =>
                        {
                            if (_retCloudCameras.Result)
                            {
                                // Break follows Remove at once, because continuing a foreach over
                                // a List after changing it throws InvalidOperationException; only
                                // the first entry with this name is removed.
                                foreach (var obj in cloudCameras)
                                {
                                    if (obj.ObjName == cameraname)
                                    {
                                        cloudCameras.Remove(obj);
                                        break;
                                    }
                                }
                                if (searchCameras.Count > 0)
                                {
                                    foreach (var obj in searchCameras)
                                    {
                                        if (obj.ObjName == cameraname)
                                        {
                                            searchCameras.Remove(obj);
                                            break;
                                        }
                                    }
                                }
                                MainForm.CurrentMainForm.RefreshAccount();
                                if (MainForm.CurrentMainForm.isuselicense)
                                {
                                    MainForm.CurrentMainForm.RefreshLicense();
                                }
                                // Page count is recomputed from cloudCameras even while a search
                                // is active, and updateCameraList then shows searchCameras if it
                                // still has entries.
                                MainForm.thisform.mUISync.Execute(() =>
                                {
                                    int page = (int)Math.Ceiling((decimal)cloudCameras.Count / 20);
                                    if (page > 1)
                                    {
                                        Pagebox.Items.Clear();
                                        for (int i = 1; i <= page; i++)
                                        {
                                            this.Pagebox.Items.Add(i.ToString() + "/" + page.ToString());
                                        }
                                        Pagebox.SelectedIndex = 0;
                                    }
                                    else
                                    {
                                        Pagebox.Items.Clear();
                                        pbprecamera.Visible = false;
                                        Pagebox.Visible = false;
                                        pbNextCamera.Visible = false;
                                    }
                                    isEnableAddCamera = true;
                                    updateCameraList();
                                    MainForm.thisform.HideMessage();
                                });
                            }
                            else
                            {
                                MainForm.thisform.mUISync.Execute(() =>
                                {
                                    MainForm.thisform.HideMessage();
                                    MessageBoxGalriTra.Show(this, "Failed to delete camera.", "error");
                                });
                            }

                        });
                    }
                    catch (Exception ex) { LogUtil.LogError(ex); }
                }
            }
            catch (Exception ex) { LogUtil.LogError(ex); }

        }

        /// <summary>
        /// Returns the selected camera's name to the caller and closes, unless a camera window in
        /// the main panel already uses that name.
        /// </summary>
        private void btoverwrite_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBoxGalriTra.Show(this, "Please select a camera.", "error");
                return;
            }

            string cameraName = listView1.SelectedItems[0].SubItems[1].Text;
            foreach (var control in MainForm.CurrentMainForm._pnlCameras.Controls)
            {
                // Every control in _pnlCameras is cast to CameraWindow; any other control type
                // there would throw and end this handler.
                var camera = (CameraWindow)(Control)control;
                if (camera.Name == cameraName)
                {
                    MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.Validate_Camera_NameInUse, "error");
                    return;
                }
            }

            isEnableAddCamera = true;
            if (objCamera != null)
            {
                objCamera.settings.LocalCameraName = cameraName;
                objCamera.name = cameraName;
            }
            newCameraName = cameraName;
            Close();
        }

        /// <summary>
        /// The placeholder text doubles as the "empty" marker; btSearch_Click, searchCamera and
        /// btClear_Click compare against the same literal, so it must change in every place at
        /// once.
        /// </summary>
        private void tbCameraName_Enter(object sender, EventArgs e)
        {
            if (tbCameraName.Text == "Please enter camera name")
            {
                tbCameraName.Text = "";
                tbCameraName.ForeColor = Color.Black;
            }
        }

        private void tbCameraName_Leave(object sender, EventArgs e)
        {
            if (tbCameraName.Text == "")
            {
                tbCameraName.Text = "Please enter camera name";
                tbCameraName.ForeColor = Color.DimGray;
            }
        }

        /// <summary>
        /// Reentry guard for btSearch_Click; it is true only while searchCamera runs.
        /// </summary>
        bool isSearch;

        private void btSearch_Click(object sender, EventArgs e)
        {
            // Placeholder text means nothing was typed, so no search is run.
            if (isSearch || tbCameraName.Text == "Please enter camera name") return;
            if (tbCameraName.Text != "") 
            {
                btClear.Visible = true;
            }
            isSearch = true;
            searchCamera();
            isSearch = false;
        }

        /// <summary>
        /// Case-insensitive substring filter of cloudCameras into searchCameras, followed by
        /// rebuilding paging and the list. Empty text matches every camera, because Contains("") is
        /// true.
        /// </summary>
        private void searchCamera()
        {
            // The list is cleared first, so a search with no hits leaves it empty through the
            // early return below.
            listView1.Items.Clear();            
            searchCameras.Clear();
            foreach (var camera in cloudCameras)
            {
                if (camera.ObjName.ToLower().Contains(tbCameraName.Text.ToLower()))
                {
                    searchCameras.Add(camera);
                }
            }
            if (searchCameras.Count > 0)
            {
                // For example, 25 matches give 2 pages and show the arrows; 1 to 20 matches hide
                // them.
                int page = (int)Math.Ceiling((decimal)searchCameras.Count / 20);
                if (page > 1)
                {
                    Pagebox.Items.Clear();
                    pbprecamera.Visible = true;
                    Pagebox.Visible = true;
                    pbNextCamera.Visible = true;
                    for (int i = 1; i <= page; i++)
                    {
                        this.Pagebox.Items.Add(i.ToString() + "/" + page.ToString());
                    }
                    Pagebox.SelectedIndex = 0;
                }
                else
                {
                    Pagebox.Items.Clear();
                    pbprecamera.Visible = false;
                    Pagebox.Visible = false;
                    pbNextCamera.Visible = false;
                }
            }
            else
            {
                // Real text with no hits hides paging and returns without redrawing. The
                // placeholder text, as set by btClear_Click, instead falls through to paging over
                // the full list.
                if (tbCameraName.Text != null && tbCameraName.Text != "Please enter camera name")
                {
                    Pagebox.Items.Clear();
                    pbprecamera.Visible = false;
                    Pagebox.Visible = false;
                    pbNextCamera.Visible = false;
                    return;
                }
                int page = (int)Math.Ceiling((decimal)cloudCameras.Count / 20);
                if (page > 1)
                {
                    Pagebox.Items.Clear();
                    for (int i = 1; i <= page; i++)
                    {
                        this.Pagebox.Items.Add(i.ToString() + "/" + page.ToString());
                    }
                    pbprecamera.Visible = true;
                    Pagebox.Visible = true;
                    pbNextCamera.Visible = true;
                    Pagebox.SelectedIndex = 0;
                }
                else
                {
                    Pagebox.Items.Clear();
                    pbprecamera.Visible = false;
                    Pagebox.Visible = false;
                    pbNextCamera.Visible = false;
                }
            }
            updateCameraList();
        }

        private void btFinish_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Moving the index raises Pagebox_SelectedIndexChanged, which redraws; the arrow is
        /// disabled on the last page, so the index stays in range.
        /// </summary>
        private void pbNextCamera_Click(object sender, EventArgs e)
        {
            int counter = Pagebox.SelectedIndex;
            Pagebox.SelectedIndex = counter + 1;
        }

        /// <summary>
        /// Same as the next arrow in reverse; this arrow is disabled on the first page.
        /// </summary>
        private void pbprecamera_Click(object sender, EventArgs e)
        {
            int counter = Pagebox.SelectedIndex;
            Pagebox.SelectedIndex = counter - 1;
        }

        /// <summary>
        /// Sets the arrow states from the position: the first page enables only next, middle pages
        /// enable both, and the last page enables only previous. With 3 pages, index 2 equals
        /// pagecount-1 and lands in the last branch, as does an index of -1. It then redraws the
        /// chosen page.
        /// </summary>
        private void Pagebox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int check = Pagebox.SelectedIndex;
            int pagecount = Pagebox.Items.Count;
            if (check == 0)
            {
                if (pagecount <= 1)
                {
                    pbNextCamera.Enabled = false;
                    pbNextCamera.Image = Properties.Resources.Next;
                    pbprecamera.Enabled = false;
                    pbprecamera.Image = Properties.Resources.Pre;
                }
                else
                {
                    pbNextCamera.Enabled = true;
                    pbNextCamera.Image = Properties.Resources.NextOver;
                    pbprecamera.Enabled = false;
                    pbprecamera.Image = Properties.Resources.Pre;
                }
            }
            else if (check > 0 && check < pagecount - 1)
            {
                pbNextCamera.Enabled = true;
                pbNextCamera.Image = Properties.Resources.NextOver;
                pbprecamera.Enabled = true;
                pbprecamera.Image = Properties.Resources.PreOver;
            }
            else
            {
                pbNextCamera.Enabled = false;
                pbNextCamera.Image = Properties.Resources.Next;
                pbprecamera.Enabled = true;
                pbprecamera.Image = Properties.Resources.PreOver;
            }
            updateCameraList();
        }

        /// <summary>
        /// Rebuilds listView1 for the page selected in Pagebox, downloading a 640x480 thumbnail for
        /// any camera not yet cached. A failed download falls into the catch and stops the rest of
        /// the page.
        /// </summary>
        private void updateCameraList()
        {
            try
            {
                int page = Pagebox.SelectedIndex;
                // An index of -1 (an empty or hidden combo) is treated as page 0.
                if (page < 0) page = 0;
                listView1.Items.Clear();
                List<TALRORO.WindowsPhoneDataEntities.MOD.ObjItem> currentCameras = searchCameras;
                if (currentCameras.Count == 0)currentCameras = cloudCameras;
                // Page p covers indexes 20p to 20p+19; for example, page 2 shows 40..59 and stops
                // early at Count.
                for (int i = 20 * page; i < 20 * (page + 1); i++)
                {                    
                    if (i >= currentCameras.Count)
                    {
                        break;
                    }                    
                    var lvi = new ListViewItem();
                    lvi.SubItems.Add(currentCameras[i].ObjName);
                    lvi.SubItems.Add("Camera Name: " + currentCameras[i].ObjName);
                    lvi.SubItems.Add("Size: " + currentCameras[i].FormatedSize);
                    lvi.SubItems.Add("Last Activity: " + currentCameras[i].FormatedModifyTime);
                    lvi.ImageIndex = listView1.Items.Count;
                    listView1.Items.Add(lvi);
                    if (imageList1.Images[currentCameras[i].ObjName] == null)
                    {
                        var url = string.Format("https://thumbs.example/{0}?sesID={1}&height=480&width=640&objPath={2}", "/API/Camera/GetCameraThumbnail.ashx", TALRORO.Common.WellaNoSystem.Instance.SessionID, currentCameras[i].ObjPath);
                        var bmp = new Bitmap(640, 480);
                        using (Stream stream = WebRequest.Create(url).GetResponse().GetResponseStream())
                        {
                            bmp = (Bitmap)Image.FromStream(stream); //<-- Converted to Bitmap
                            var location = new Point(bmp.Width, bmp.Height);
                            bitmaplist.Add(currentCameras[i].ObjName, location);
                            imageList1.Images.Add(currentCameras[i].ObjName, bmp);
                        }
                    }
                }
                // Keeps a selection on the page so Delete and Select always have a target when
                // items exist.
                if (listView1.SelectedItems.Count == 0 && listView1.Items.Count > 0)
                {
                    listView1.Items[0].Selected = true;
                }
            }
            catch (Exception ex) {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Restores the placeholder and reruns searchCamera, which then finds no placeholder
        /// matches and pages over the full cloudCameras list again.
        /// </summary>
        private void btClear_Click(object sender, EventArgs e)
        {
            tbCameraName.Text = "Please enter camera name";
            tbCameraName.ForeColor = Color.DimGray;
            searchCamera();
            btClear.Visible = false;
        }

    }
}
