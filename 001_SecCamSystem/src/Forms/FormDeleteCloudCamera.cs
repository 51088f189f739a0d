/*
 * Shows the cameras stored in the cloud account as owner-drawn thumbnail tiles, 21 per page, and
 * lets the user search them, delete one, or pick one and hand its name back to the caller. Both
 * constructors call getCloudCameraList, which fetches the list, fills cloudCameras, downloads
 * thumbnails for the first page and builds the page selector. Changing Pagebox runs
 * updateCameraList, which rebuilds the visible page from searchCameras, or from cloudCameras when
 * no search result exists. Thumbnails are cached in imageList1 and their sizes in bitmaplist, both
 * keyed by camera name, and listView1_DrawItem reads both when painting. API callbacks pass UI
 * changes through mUISync.Execute.
 */
using SecCamSystem.AppCode;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using SecCamSystem.Controls;
using TALRORO.Common;
using TALRORO.WindowsPhoneDataEntities.MOD;
using TALRORO.Common.Util;


using TALRORO.APILibrary;
using Newtonsoft.Json;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// The fields below are shared by the list load, the search, the delete and the paging
    /// handlers, so changing one path usually means checking the others.
    /// </summary>
    public class FormDeleteCloudCamera : FormBase
    {
        /// <summary>
        /// Name to preselect after the first load; it is compared with SubItems[1] of each item,
        /// which holds the bare camera name.
        /// </summary>
        string selectCameraName;
        /// <summary>
        /// Set to true after a successful delete or after a camera is chosen with Select; nothing
        /// in this form reads it.
        /// </summary>
        public bool isEnableAddCamera;
        /// <summary>
        /// Holds the chosen camera name after Select and stays null when the form closes any other
        /// way.
        /// </summary>
        public string newCameraName = null;
        /// <summary>
        /// Optional camera object; when present, Select writes the chosen name into both its name
        /// and its LocalCameraName setting.
        /// </summary>
        private objectsCamera objCamera;
        /// <summary>
        /// Text of SubItems[2] of the selected item, refreshed on each draw call and compared with
        /// the item being painted to decide whether to draw the highlight.
        /// </summary>
        string selectsub;
        /// <summary>
        /// Guards btSearch_Click against entering searchCamera again while a search is still
        /// running.
        /// </summary>
        bool isSearch;


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Full list returned by the API; trimmed in place when a delete succeeds.
        /// </summary>
        public System.Collections.Generic.List<ObjItem> cloudCameras = new System.Collections.Generic.List<ObjItem>();
        /// <summary>
        /// Result of the last search; when it is empty, updateCameraList pages through cloudCameras
        /// instead, so an empty result and no search look the same to the pager.
        /// </summary>
        public System.Collections.Generic.List<ObjItem> searchCameras = new System.Collections.Generic.List<ObjItem>();
        /// <summary>
        /// Maps a camera name to its thumbnail size, X being width and Y height, so the draw
        /// handler can center the image; keys mirror those added to imageList1.
        /// </summary>
        System.Collections.Generic.SortedDictionary<string, Point> bitmaplist = new System.Collections.Generic.SortedDictionary<string, Point>();
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button btdelete;
        private System.Windows.Forms.Button btoverwrite;
        private System.Windows.Forms.ImageList imageList1;
        private BorderPanel borderPanel1;
        private BorderPanel borderPanel2;
        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.TextBox tbCameraName;
        private BorderPanel borderPanel3;
        private System.Windows.Forms.Button btFinish;
        private System.Windows.Forms.ComboBox Pagebox;
        private System.Windows.Forms.PictureBox pbprecamera;
        private System.Windows.Forms.PictureBox pbNextCamera;
        private System.Windows.Forms.Button btClear;


        /// <summary>
        /// The list load starts before objCamera is assigned, and no preselection name is set here,
        /// so the first item ends up selected.
        /// </summary>
        public FormDeleteCloudCamera(objectsCamera oc)
        {
            InitializeComponent();
            getCloudCameraList();
            objCamera = oc;

        }
        /// <summary>
        /// An empty or unmatched name leaves the first item selected after loading.
        /// </summary>
        public FormDeleteCloudCamera(string cameraname = "")
        {
            InitializeComponent();
            selectCameraName = cameraname;
            getCloudCameraList();
        }
        
       
        /// <summary>
        /// Requests the camera list from the root path and, inside the callback, stores it,
        /// downloads thumbnails for the first page, adds the items and builds the page selector.
        /// The busy message shown here is hidden on every exit: failure, empty list, success and
        /// exception.
        /// </summary>
        private void getCloudCameraList()
        {
            // This list only sets the LargeImageList image size of listView1; the thumbnails
            // themselves are stored in imageList1.
            System.Windows.Forms.ImageList img = new System.Windows.Forms.ImageList();
            img.ImageSize = new System.Drawing.Size(150, 140);
            this.listView1.LargeImageList = img;
            MainForm.thisform.ShowMessage(string.Format("Getting Camera list ...", ""));
            APIUtil.Instance.APIGetCameraList("/", (_retCloudCameras) => 
            {
                try
                {
                    // On a failed result the paging controls are hidden and the list stays empty.
                    if (!_retCloudCameras.Result)
                    {
                        mUISync.Execute(() => 
                        { 
                             MainForm.thisform.HideMessage();
                             pbprecamera.Visible = false;
                             Pagebox.Visible= false;
                             pbNextCamera.Visible = false;

                        });
                        return;
                    }
                    cloudCameras = _retCloudCameras.ObjValue;
                    // Example: 45 cameras give ceil(45 / 21) = 3 pages, later shown in Pagebox as
                    // "1/3", "2/3" and "3/3".
                    var page = (int)Math.Ceiling((double)cloudCameras.Count / 21);//每页显示21个
                    foreach (ObjItem camera in cloudCameras)
                    {
                        // Init list view items
                        ListViewItem lvi = new ListViewItem();
                        // The thumbnail is requested at 144 by 108, the same size as imageList1's
                        // ImageSize; the session ID and the camera's object path go in the query
                        // string.
                        string thumURL = string.Format(DictUtil.GetValueWithDefault("thumbnailhost", "https://thumbnails.example") + "{0}?sesID={1}&height=108&width=144&objPath={2}", "/API/Camera/GetCameraThumbnail.ashx", WellaNoSystem.Instance.SessionID, camera.ObjPath);
                        var bitmap = new Bitmap(120, 80);
                        //对 image 进行解码
                        lvi.SubItems.Add(camera.ObjName);
                        lvi.SubItems.Add("Camera Name: " + camera.ObjName);
                        lvi.SubItems.Add("Size: " + camera.FormatedSize);
                        lvi.SubItems.Add("Last Activity: " + camera.FormatedModifyTime);
                        
                        // The draw handler looks images up by camera name, not by this index.
                        lvi.ImageIndex = this.listView1.Items.Count;
                        try
                        {
                            // The download runs inline in the callback, one camera at a time,
                            // before the item is handed to the UI.
                            var request = WebRequest.Create(thumURL);
                            using (var response = request.GetResponse())
                            using (var stream = response.GetResponseStream())
                            using (var image = System.Drawing.Image.FromStream(stream))
                            {
                                bitmap = new Bitmap(image);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed download leaves bitmap null, so no image or size is stored;
                            // the item is still added and is drawn with the fallback picture.
                            bitmap = null;
                            LogUtil.LogError(ex);
                        }
                        
                        mUISync.Execute(() => 
                        {
                            // The image and its size are stored under the camera name, the key the
                            // draw handler and updateCameraList use.
                            if (bitmap != null)
                            {
                                var point = new Point(bitmap.Width, bitmap.Height);
                                bitmaplist.Add(camera.ObjName, point);
                                imageList1.Images.Add(camera.ObjName, bitmap);
                            }
                            listView1.Items.Add(lvi); 
                        });
                        // Only the first page of 21 items is filled here; later pages are built by
                        // updateCameraList when the page selector changes.
                        if (this.listView1.Items.Count >= 21)
                        {
                            break;//最多只放置21个摄像头
                        }
                       
                    }
                    // Also reached when the API returns an empty list; the paging controls are
                    // hidden in that case.
                    if (this.listView1.Items.Count == 0)
                    {
                        mUISync.Execute(() =>
                        {
                            MainForm.thisform.HideMessage();
                            pbprecamera.Visible = false;
                            Pagebox.Visible = false;
                            pbNextCamera.Visible = false;
                            
                        });
                        return;
                    }
                    mUISync.Execute(() =>
                        {
                            // Preselects the item whose name matches selectCameraName and falls
                            // back to the first item, so Delete and Select have a target after
                            // loading.
                            if (this.listView1.SelectedItems.Count == 0)
                            {
                                if(!string.IsNullOrEmpty(selectCameraName))
                                {
                                    for (int i = 0; i < this.listView1.Items.Count; i++)
                                    {
                                        if (this.listView1.Items[i].SubItems[1].Text == selectCameraName)
                                        {
                                            this.listView1.Items[i].Selected = true;
                                        }
                                    }
                                }
                                if (this.listView1.SelectedItems.Count == 0)
                                {
                                    this.listView1.Items[0].Selected = true;
                                }
                            }
                            MainForm.thisform.HideMessage();
                            // With more than one page, setting SelectedIndex to 0 raises
                            // Pagebox_SelectedIndexChanged, which sets the arrow states and
                            // rebuilds page one through updateCameraList.
                            if (page > 1)
                            {

                                for (int i = 1; i <= page; i++)
                                    Pagebox.Items.Add(i.ToString() + "/" + page.ToString());
                                Pagebox.SelectedIndex = 0;
                                pbprecamera.Visible = true;
                                Pagebox.Visible = true;
                                pbNextCamera.Visible = true;

                            }
                            else
                            {
                                pbprecamera.Visible = false;
                                Pagebox.Visible = false;
                                pbNextCamera.Visible = false;
                                
                            }
                        });
                }
                catch (Exception ex) 
                {
                    // Any error in the callback still clears the busy message; the error is only
                    // logged and the form stays open.
                    mUISync.Execute(() => MainForm.thisform.HideMessage());
                    LogUtil.LogError(ex);
                }
            });

        }
       
        /// <summary>
        /// Paints each tile by hand because listView1 is owner-drawn: the thumbnail in the upper
        /// part and three caption lines in a 45-pixel band at the bottom, 10 pixels narrower than
        /// the tile.
        /// </summary>
        private void listView1_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            try
            {
                // graphics used to do custom drawing
                Graphics g = e.Graphics;
                // get rectangle with item's dimensions
                int offsetLeft = e.Item.Bounds.Left; // start with offset from left
                int offsetTop = e.Item.Bounds.Top; // start with offset from top
                int rectWidth = e.Item.Bounds.Width; // get width of rectangle
                int rectHeight = e.Item.Bounds.Height; // get height of rectangle
                Bitmap bmp = null; // image to draw
                Rectangle rect;
                // check if item has image
                if (imageList1.Images[e.Item.SubItems[1].Text] != null)
                {
                    // Centers the thumbnail inside the tile minus the 10-pixel right margin and
                    // the caption band. Example: a 160-pixel-wide tile and a 144-pixel image give
                    // an x offset of (160 - 10 - 144) / 2 = 3.
                    bmp = (Bitmap)imageList1.Images[e.Item.SubItems[1].Text];
                    // offset image in center
                    int xPos = offsetLeft + ((rectWidth - 10 - bitmaplist[e.Item.SubItems[1].Text].X) / 2);
                    int yPos = offsetTop + ((rectHeight - 45 - bitmaplist[e.Item.SubItems[1].Text].Y) / 2);
                    // set rectangle with image size and new offset
                    rect = new Rectangle(xPos, yPos, bitmaplist[e.Item.SubItems[1].Text].X, bitmaplist[e.Item.SubItems[1].Text].Y);
                }
                else
                {
                    // Items whose thumbnail did not load get the fallback picture from the
                    // application folder, stretched over the whole area above the caption band.
                    bmp = new Bitmap(Program.AppPath + "WebServerRoot\\notfound.jpg");
                    // offset image at left side
                    rect = new Rectangle(offsetLeft, offsetTop, rectWidth - 10, rectHeight - 45);
                }

                // paint image
                g.DrawImage(bmp, rect);

                // set corresponding font
                Font font = new Font("Tahoma", 8, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                // define how text should be laid out
                StringFormat format = new StringFormat(StringFormatFlags.NoClip);
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;
                // define text display area
                RectangleF textRect = new RectangleF(offsetLeft, offsetTop + rectHeight - 45, rectWidth - 10, 45);
                if (e.Item.ListView.SelectedItems.Count != 0)
                {
                    // MultiSelect is off, so SelectedItems[0] is the single selection; selectsub
                    // keeps its last value when nothing is selected.
                    selectsub = e.Item.ListView.SelectedItems[0].SubItems[2].Text;
                }
                // Items are matched by their "Camera Name: " caption text, not by reference.
                if (selectsub == e.Item.SubItems[2].Text)
                {
                    
                    // The selected item gets a blue band with white text; others draw their
                    // captions in the item's own ForeColor with no band.
                    g.FillRectangle(new SolidBrush(Color.DodgerBlue), textRect);
                    for (int i = 2; i < e.Item.SubItems.Count; i++)
                    {
                        // Line i sits 15 * (Count - i) pixels above the bottom; with five
                        // sub-items, indices 2, 3 and 4 land 45, 30 and 15 pixels up.
                        textRect = new RectangleF(offsetLeft, offsetTop + rectHeight - 15 * (e.Item.SubItems.Count - i), rectWidth - 10, 15);
                        g.DrawString(e.Item.SubItems[i].Text, font, new SolidBrush(Color.White), textRect, format);
                    }
                    
                }
                else
                {

                    
                    for (int i = 2; i < e.Item.SubItems.Count; i++)
                    {
                        textRect = new RectangleF(offsetLeft, offsetTop + rectHeight - 15 * (e.Item.SubItems.Count - i), rectWidth - 10, 15);
                        g.DrawString(e.Item.SubItems[i].Text, font, new SolidBrush(e.Item.ForeColor), textRect, format);
                    }

                }

            }
            catch(Exception ex)
            {
                // Drawing errors are logged, and the item stays as far as it got painted.
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes the selected camera's cloud folder after a password check, then drops it from
        /// the local lists and rebuilds the pager and the current page.
        /// </summary>
        private void btdelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (listView1.SelectedItems.Count == 0)
                {
                    MessageBoxGalriTra.Show(this,"Please select a camera.", "error");
                    return;
                }
                var cameraname = listView1.SelectedItems[0].SubItems[1].Text;
                // When FormSecurePassword.Checked is already true the password dialog is skipped;
                // otherwise only an OK result from the dialog lets the delete go ahead.
                var isSecurePassword = FormSecurePassword.Checked;
                if (!isSecurePassword)
                {
                    FormSecurePassword passwordForm = new FormSecurePassword();
                    passwordForm.CameraName = cameraname;
                    isSecurePassword = passwordForm.ShowDialog(this) == DialogResult.OK;
                }
                
                if (isSecurePassword)
                {
                    MainForm.thisform.ShowMessage(string.Format(SecCamSystem.Resources.AppResource.Mainform_DeleteCamera, cameraname));
                    try
                    {
                        // The folder path is the camera name after a backslash; the outcome
                        // arrives in the callback.
                        APIUtil.Instance.APIDeleteFolder("\\" + cameraname, true, (_retCloudCameras) =>
                        {
                            // On failure the busy message is replaced by an error box and both
                            // lists are left unchanged.
                            if (!_retCloudCameras.Result)
                            {
                                mUISync.Execute(() =>
                                {
                                    MainForm.thisform.HideMessage();
                                    MessageBoxGalriTra.Show(this, "Failed to delete the camera.", "error");
                                });
                                return;
                            }

                            if (_retCloudCameras.Result)
                            {
                                // Removes only the first camera with that name; the break right
                                // after Remove ends the foreach before the changed list would be
                                // enumerated again, which would throw.
                                foreach (ObjItem camera in cloudCameras)
                                {
                                    if (camera.ObjName == cameraname)
                                    {
                                        cloudCameras.Remove(camera);
                                        break;
                                    }
                                }
                                if(searchCameras.Count > 0)
                                {
                                    foreach (ObjItem camera in searchCameras)
                                    {
                                        if (camera.ObjName == cameraname)
                                        {
                                            searchCameras.Remove(camera);
                                            break;
                                        }
                                    }
                                }
                                // Account data and, when licensing is in use, license data are
                                // refreshed after each successful delete.
                                MainForm.CurrentMainForm.RefreshAccount();
                                if (MainForm.CurrentMainForm.isuselicense)
                                {
                                    MainForm.CurrentMainForm.RefreshLicense();
                                }
                                MainForm.thisform.mUISync.Execute(() =>
                                    {
                                        // The page count is taken from the full list even while a
                                        // search result is shown.
                                        var count = (int)Math.Ceiling((double)cloudCameras.Count / 21);//每页显示21个
                                        if (count > 1)
                                        {
                                            Pagebox.Items.Clear();
                                            for (int i = 1; i <= count; i++)
                                                Pagebox.Items.Add(i.ToString() + "/" + count.ToString());
                                            Pagebox.SelectedIndex = 0;
                                        }
                                        else
                                        {
                                            Pagebox.Items.Clear();
                                            pbprecamera.Visible = false;
                                            Pagebox.Visible = false;
                                            pbNextCamera.Visible = false;
                                        }
                                        this.isEnableAddCamera = true;

                                        // Rebuilds the current page from searchCameras or, when
                                        // that is empty, from cloudCameras, and selects the first
                                        // item if none is selected.
                                        updateCameraList();
                                        MainForm.thisform.HideMessage();
                                    });


                            }
                        });
                        
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        
        }

        /// <summary>
        /// Returns the selected camera name to the caller through newCameraName and closes the
        /// form; nothing is deleted here.
        /// </summary>
        private void btoverwrite_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {

                MessageBoxGalriTra.Show(this, "Please select a camera.", "error");
                return;
            }
            var cameraname = listView1.SelectedItems[0].SubItems[1].Text;
            // Rejects a name already used by a control on the main form's camera panel; every
            // control there is cast to CameraWindow.
            foreach (object thecamera in MainForm.CurrentMainForm._pnlCameras.Controls)
            {
                if (((CameraWindow)thecamera).Name == cameraname)
                {
                    MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.Validate_Camera_NameInUse, "error");
                    return;
                }
            }
            this.isEnableAddCamera = true;
            // Without a camera object only newCameraName carries the choice back.
            if (objCamera != null)
            {
                objCamera.settings.LocalCameraName = cameraname;
                objCamera.name = cameraname;
            }
            newCameraName = cameraname;
            this.Close();
        }


        /// <summary>
        /// The grey hint text is cleared on focus and put back on leave when the box is empty;
        /// search and clear treat that exact text as no input.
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

        private void btSearch_Click(object sender, EventArgs e)
        {
            // Pressing Search while the hint is shown, or during a search, does nothing.
            if (isSearch || tbCameraName.Text == "Please enter camera name")
            {
                return;
            }
            if (tbCameraName.Text != "")
            {
                // The Clear button appears once real text has been searched and stays until Clear
                // is pressed.
                btClear.Visible = true;
            }
            isSearch = true;

            searchCamera();


            isSearch = false;
        }

        /// <summary>
        /// Rebuilds searchCameras from cloudCameras with a case-insensitive substring match, sets
        /// up the pager for the result and shows its first page.
        /// </summary>
        private void searchCamera()
        {
            this.listView1.Items.Clear();
            searchCameras.Clear();

            //搜索摄像头
            foreach (ObjItem camera in cloudCameras)
            {

                // An empty search text matches every camera, since every string contains the empty
                // string, so all of cloudCameras is copied.
                if (camera.ObjName.ToLower().Contains(tbCameraName.Text.ToLower()))//确定与搜索相同的摄像头名字，并添放入搜索集合
                {
                    searchCameras.Add(camera);
                }
               
            }
            //摄像集合已确定，放入对应页数
            if (searchCameras.Count > 0)
            {
                // Example: 30 matches give ceil(30 / 21) = 2 pages, so the arrows and selector are
                // shown.
                var count = (int)Math.Ceiling((double)searchCameras.Count / 21);//每页显示21个
                if (count > 1)
                {
                    Pagebox.Items.Clear();
                    for (int i = 1; i <= count; i++)
                        Pagebox.Items.Add(i.ToString() + "/" + count.ToString());
                    pbprecamera.Visible = true;
                    Pagebox.Visible = true;
                    pbNextCamera.Visible = true;
                    // Setting SelectedIndex raises the change handler, so the page is already
                    // drawn once before updateCameraList runs at the end.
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
                // With real text but no match, paging is hidden and the method returns early,
                // leaving the cleared list view empty.
                if (tbCameraName.Text != null &&tbCameraName.Text!= "Please enter camera name")
                {
                    Pagebox.Items.Clear();
                    pbprecamera.Visible = false;
                    Pagebox.Visible = false;
                    pbNextCamera.Visible = false;
                    return;

                }
                else
                {

                    // Reached with the hint text, as after Clear: searchCameras is empty, so the
                    // pager and the page are built from the full list.
                    var count = (int)Math.Ceiling((double)cloudCameras.Count / 21);//每页显示21个
                    if (count > 1)
                    {
                        Pagebox.Items.Clear();
                        for (int i = 1; i <= count; i++)
                            Pagebox.Items.Add(i.ToString() + "/" + count.ToString());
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
               
            }
            updateCameraList();
        }

        /// <summary>
        /// Closes without setting newCameraName.
        /// </summary>
        private void btFinish_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Enabled only when a next page exists, as set by Pagebox_SelectedIndexChanged, so the new
        /// index stays in range.
        /// </summary>
        private void pbNextCamera_Click(object sender, EventArgs e)
        {
            
            Pagebox.SelectedIndex=Pagebox.SelectedIndex+1;
        }

        /// <summary>
        /// Enabled only when a previous page exists, so the index never goes below 0 from here.
        /// </summary>
        private void pbprecamera_Click(object sender, EventArgs e)
        {
            Pagebox.SelectedIndex = Pagebox.SelectedIndex-1;
        }

        /// <summary>
        /// Sets which arrows are usable for the chosen page, showing the Over images on enabled
        /// arrows, then rebuilds the page.
        /// </summary>
        private void Pagebox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = Pagebox.SelectedIndex;
            var count = Pagebox.Items.Count;
            // First page: previous is always off, next is on only when more pages follow.
            if (index == 0)
            {
                if (count<=1)//如果是首页且页数小于等于1禁用翻页图标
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
            else if (index > 0 && index < count - 1)
            {
                // A middle page enables both arrows.
                pbNextCamera.Enabled = true;
                pbNextCamera.Image = Properties.Resources.NextOver;
                pbprecamera.Enabled = true;
                pbprecamera.Image = Properties.Resources.PreOver;
            }
            else
            {
                // The last page, and any index outside the ranges above, turns next off and
                // previous on.
                pbNextCamera.Enabled = false;
                pbNextCamera.Image = Properties.Resources.Next;
                pbprecamera.Enabled = true;
                pbprecamera.Image = Properties.Resources.PreOver;
            }
            updateCameraList();
        }
        /// <summary>
        /// Fills listView1 with the 21 cameras of the selected page, downloading thumbnails not yet
        /// cached.
        /// </summary>
        private void updateCameraList()
        {
            try
            {

                // SelectedIndex is -1 when no page is selected, as with a single page, and is
                // treated as page 0.
                var index = Pagebox.SelectedIndex;//获取选中的页数赋值给index
                if (index < 0)
                {
                    index = 0;
                }

                listView1.Items.Clear();
                var tmpCameras = searchCameras;
                if (tmpCameras.Count == 0)//searchCameras为搜索的摄像头集合
                {
                    //搜索摄像头集合为空时变为完整的摄像头集合
                    tmpCameras = cloudCameras;
                }
                // Example: index 2 covers items 42 through 62; with 50 cameras the loop stops
                // after item 49.
                var pageStart = 21 * index;//计算每页摄像头初始值0，21，42，63.....
                var pageEnd = 21 * (index + 1);//计算每页摄像头结束点21，42，63.....
                for (int i = pageStart; i < pageEnd; i++)
                {
                    if ((i + 1) > tmpCameras.Count)
                    {
                        break;
                    }
                    ListViewItem lvi = new ListViewItem();
                    lvi.SubItems.Add(tmpCameras[i].ObjName);
                    lvi.SubItems.Add("Camera Name: " + tmpCameras[i].ObjName);
                    lvi.SubItems.Add("Size: " + tmpCameras[i].FormatedSize);
                    lvi.SubItems.Add("Last Activity: " + tmpCameras[i].FormatedModifyTime);
                    lvi.ImageIndex = listView1.Items.Count;
                    listView1.Items.Add(lvi);
                    // Only names missing from imageList1 are downloaded, so each thumbnail is
                    // fetched at most once while the form is open.
                    if (imageList1.Images[tmpCameras[i].ObjName] == null)
                    {
                        string thumURL = string.Format(DictUtil.GetValueWithDefault("thumbnailhost", "https://thumbnails.example") + "{0}?sesID={1}&height=108&width=144&objPath={2}", "/API/Camera/GetCameraThumbnail.ashx", WellaNoSystem.Instance.SessionID, tmpCameras[i].ObjPath);
                        var bitmap = new Bitmap(120, 80);
                        //对 image 进行解码
                        try
                        {
                            using (var stream = WebRequest.Create(thumURL).GetResponse().GetResponseStream())
                            {
                                bitmap = (Bitmap)System.Drawing.Image.FromStream(stream);
                                var point = new Point(bitmap.Width, bitmap.Height);
                                // Stored by name, matching the keys used by the first load and the
                                // draw handler.
                                bitmaplist.Add(tmpCameras[i].ObjName, point);
                                imageList1.Images.Add(tmpCameras[i].ObjName, bitmap);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogError(ex);
                        }
                    }

                }
                // Selects the first item when nothing is selected, so Delete and Select keep a
                // target after a page change.
                if (listView1.SelectedItems.Count == 0 && listView1.Items.Count > 0)
                {
                    this.listView1.Items[0].Selected = true;
                }
            }
            catch (Exception ex)
            { 
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Puts the hint text back, which makes searchCamera fall back to the full list and its
        /// paging.
        /// </summary>
        private void btClear_Click(object sender, EventArgs e)
        {
            tbCameraName.Text = "Please enter camera name";
            tbCameraName.ForeColor = Color.DimGray;
            searchCamera();
            btClear.Visible = false;
        }
        
        /// <summary>
        /// Releases the designer components container, which owns imageList1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

      
       

        /// <summary>
        /// OwnerDraw on listView1 sends all painting to listView1_DrawItem; MultiSelect off keeps
        /// one selection; AcceptButton makes Enter act as Select; the pager, the arrows and Clear
        /// start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView1 = new System.Windows.Forms.ListView();
            this.btdelete = new System.Windows.Forms.Button();
            this.btoverwrite = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.borderPanel1 = new SecCamSystem.Controls.BorderPanel();
            this.borderPanel2 = new SecCamSystem.Controls.BorderPanel();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbCameraName = new System.Windows.Forms.TextBox();
            this.borderPanel3 = new SecCamSystem.Controls.BorderPanel();
            this.btFinish = new System.Windows.Forms.Button();
            this.Pagebox = new System.Windows.Forms.ComboBox();
            this.pbprecamera = new System.Windows.Forms.PictureBox();
            this.pbNextCamera = new System.Windows.Forms.PictureBox();
            this.btClear = new System.Windows.Forms.Button();
            this.borderPanel1.SuspendLayout();
            this.borderPanel2.SuspendLayout();
            this.borderPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbprecamera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNextCamera)).BeginInit();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.listView1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(30, 76);
            this.listView1.Margin = new System.Windows.Forms.Padding(0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Size = new System.Drawing.Size(610, 381);
            this.listView1.TabIndex = 4;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listView1_DrawItem);
            // 
            // btdelete
            // 
            this.btdelete.ForeColor = System.Drawing.Color.Black;
            this.btdelete.Location = new System.Drawing.Point(0, 0);
            this.btdelete.Margin = new System.Windows.Forms.Padding(6);
            this.btdelete.Name = "btdelete";
            this.btdelete.Size = new System.Drawing.Size(70, 25);
            this.btdelete.TabIndex = 5;
            this.btdelete.Text = "Delete";
            this.btdelete.UseVisualStyleBackColor = true;
            this.btdelete.Click += new System.EventHandler(this.btdelete_Click);
            // 
            // btoverwrite
            // 
            this.btoverwrite.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btoverwrite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btoverwrite.Location = new System.Drawing.Point(0, 0);
            this.btoverwrite.Name = "btoverwrite";
            this.btoverwrite.Size = new System.Drawing.Size(70, 25);
            this.btoverwrite.TabIndex = 6;
            this.btoverwrite.Text = "Select";
            this.btoverwrite.UseVisualStyleBackColor = true;
            this.btoverwrite.Click += new System.EventHandler(this.btoverwrite_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(144, 108);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BackColor = System.Drawing.Color.White;
            this.borderPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel1.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel1.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel1.Controls.Add(this.btoverwrite);
            this.borderPanel1.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel1.Location = new System.Drawing.Point(488, 478);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.RightColor = System.Drawing.Color.Empty;
            this.borderPanel1.Size = new System.Drawing.Size(70, 25);
            this.borderPanel1.TabIndex = 7;
            this.borderPanel1.TopColor = System.Drawing.Color.Empty;
            // 
            // borderPanel2
            // 
            this.borderPanel2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel2.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel2.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel2.Controls.Add(this.btdelete);
            this.borderPanel2.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel2.Location = new System.Drawing.Point(405, 478);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.RightColor = System.Drawing.Color.Empty;
            this.borderPanel2.Size = new System.Drawing.Size(70, 25);
            this.borderPanel2.TabIndex = 8;
            this.borderPanel2.TopColor = System.Drawing.Color.Empty;
            // 
            // btSearch
            // 
            this.btSearch.Location = new System.Drawing.Point(203, 42);
            this.btSearch.Name = "btSearch";
            this.btSearch.Size = new System.Drawing.Size(70, 25);
            this.btSearch.TabIndex = 9;
            this.btSearch.Text = "Search";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // tbCameraName
            // 
            this.tbCameraName.AccessibleDescription = "";
            this.tbCameraName.ForeColor = System.Drawing.Color.DimGray;            
            this.tbCameraName.Location = new System.Drawing.Point(30, 44);
            this.tbCameraName.Name = "tbCameraName";
            this.tbCameraName.Size = new System.Drawing.Size(161, 22);
            this.tbCameraName.TabIndex = 10;
            this.tbCameraName.Text = "Please enter camera name";
            this.tbCameraName.Enter += new System.EventHandler(this.tbCameraName_Enter);
            this.tbCameraName.Leave += new System.EventHandler(this.tbCameraName_Leave);
            // 
            // borderPanel3
            // 
            this.borderPanel3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel3.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel3.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel3.Controls.Add(this.btFinish);
            this.borderPanel3.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel3.Location = new System.Drawing.Point(570, 478);
            this.borderPanel3.Name = "borderPanel3";
            this.borderPanel3.RightColor = System.Drawing.Color.Empty;
            this.borderPanel3.Size = new System.Drawing.Size(70, 25);
            this.borderPanel3.TabIndex = 11;
            this.borderPanel3.TopColor = System.Drawing.Color.Empty;
            // 
            // btFinish
            // 
            this.btFinish.Location = new System.Drawing.Point(0, 0);
            this.btFinish.Name = "btFinish";
            this.btFinish.Size = new System.Drawing.Size(70, 25);
            this.btFinish.TabIndex = 12;
            this.btFinish.Text = "Close";
            this.btFinish.UseVisualStyleBackColor = true;
            this.btFinish.Click += new System.EventHandler(this.btFinish_Click);
            // 
            // Pagebox
            // 
            this.Pagebox.FormattingEnabled = true;
            this.Pagebox.Location = new System.Drawing.Point(564, 44);
            this.Pagebox.Name = "Pagebox";
            this.Pagebox.Size = new System.Drawing.Size(54, 22);
            this.Pagebox.TabIndex = 12;
            this.Pagebox.Visible = false;
            this.Pagebox.SelectedIndexChanged += new System.EventHandler(this.Pagebox_SelectedIndexChanged);
            // 
            // pbprecamera
            // 
            this.pbprecamera.Enabled = false;
            this.pbprecamera.Image = global::SecCamSystem.Properties.Resources.Pre;
            this.pbprecamera.Location = new System.Drawing.Point(542, 44);
            this.pbprecamera.Margin = new System.Windows.Forms.Padding(0);
            this.pbprecamera.Name = "pbprecamera";
            this.pbprecamera.Size = new System.Drawing.Size(22, 22);
            this.pbprecamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbprecamera.TabIndex = 13;
            this.pbprecamera.TabStop = false;
            this.pbprecamera.Visible = false;
            this.pbprecamera.Click += new System.EventHandler(this.pbprecamera_Click);
            // 
            // pbNextCamera
            // 
            this.pbNextCamera.Image = global::SecCamSystem.Properties.Resources.NextOver;
            this.pbNextCamera.Location = new System.Drawing.Point(618, 44);
            this.pbNextCamera.Margin = new System.Windows.Forms.Padding(0);
            this.pbNextCamera.Name = "pbNextCamera";
            this.pbNextCamera.Size = new System.Drawing.Size(22, 22);
            this.pbNextCamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbNextCamera.TabIndex = 14;
            this.pbNextCamera.TabStop = false;
            this.pbNextCamera.Visible = false;
            this.pbNextCamera.Click += new System.EventHandler(this.pbNextCamera_Click);
            // 
            // btClear
            // 
            this.btClear.Location = new System.Drawing.Point(279, 42);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(70, 25);
            this.btClear.TabIndex = 15;
            this.btClear.Text = "Clear";
            this.btClear.UseVisualStyleBackColor = true;
            this.btClear.Visible = false;
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // 
            // FormDeleteCloudCamera
            // 
            this.AcceptButton = this.btoverwrite;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(663, 531);
            this.Controls.Add(this.btClear);
            this.Controls.Add(this.pbNextCamera);
            this.Controls.Add(this.pbprecamera);
            this.Controls.Add(this.Pagebox);
            this.Controls.Add(this.borderPanel3);
            this.Controls.Add(this.tbCameraName);
            this.Controls.Add(this.btSearch);
            this.Controls.Add(this.borderPanel2);
            this.Controls.Add(this.borderPanel1);
            this.Controls.Add(this.listView1);
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "FormDeleteCloudCamera";
            this.Text = "Manage Cloud Cameras";
            this.Controls.SetChildIndex(this.listView1, 0);
            this.Controls.SetChildIndex(this.borderPanel1, 0);
            this.Controls.SetChildIndex(this.borderPanel2, 0);
            this.Controls.SetChildIndex(this.btSearch, 0);
            this.Controls.SetChildIndex(this.tbCameraName, 0);
            this.Controls.SetChildIndex(this.borderPanel3, 0);
            this.Controls.SetChildIndex(this.Pagebox, 0);
            this.Controls.SetChildIndex(this.pbprecamera, 0);
            this.Controls.SetChildIndex(this.pbNextCamera, 0);
            this.Controls.SetChildIndex(this.btClear, 0);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel2.ResumeLayout(false);
            this.borderPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbprecamera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNextCamera)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
