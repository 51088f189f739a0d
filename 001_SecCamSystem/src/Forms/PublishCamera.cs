/*
 * Lets the user publish one camera as a share, update or delete that share, and save a live-stream
 * target for the camera. The constructor copies camera settings into the controls and locks the
 * streaming tab when the camera is not RTSP or the account is not a paid user. PublishCamera_Load
 * fetches the share list and picks a mode: "Publish" when no share matches the camera's folder,
 * "Save" for an existing share. The button text Save.Text holds that mode, and Save_Click branches
 * on it. Shared state is the camera window cw, its Camobject and published flag, and
 * StaticViewModels.VMCameraAccount.Sharedetails, which the load and save paths both overwrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.APILibrary;
using TALRORO.APILibrary.API;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Properties;
using SecCamSystem.ViewModels;
using AForge.Video.FFMPEG;
using System.Threading;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// 编辑共享信息窗体类
    /// </summary>
    public partial class PublishCamera : FormBase
    {
        /// <summary>
        /// Share entries returned for the root path "/", filled in PublishCamera_Load and scanned
        /// to find this camera's existing share.
        /// </summary>
        public List<ShareListDetail> cloudCameras;

        /// <summary>
        /// Camera folders returned for "/" in Save_Click; it is searched by camera name to find the
        /// folder ID for a new share.
        /// </summary>
        public List<ObjItem> cloudCameraslist;

        /// <summary>
        /// Camera window whose Camobject settings this form reads and writes, and whose published
        /// flag it sets on publish and delete.
        /// </summary>
        private CameraWindow cw;

        /// <summary>
        /// Category ID returned by the server for a new publish; it picks the preselected combo
        /// item.
        /// </summary>
        private String categoryID;
        
        /// <summary>
        /// Maps combo positions to category IDs: entry i belongs to combCategory item i, so all 11
        /// entries line up with the 11 designer items. Lookups go both ways, from index to ID when
        /// saving and from ID to index when loading.
        /// </summary>
        private String[] SelectedIndex = new string[] { "186", "187", "188", "189", "191", "192", "193", "194", "195", "196", "197" };
        
        /// <summary>
        /// Folder path "\name\" of the camera, compared with ObjPath of each share entry.
        /// </summary>
        private string pathname;
        
        /// <summary>
        /// Embedded-view address built from UrlBase, parentID and shareID; it is placed in the
        /// iframe src.
        /// </summary>
        public string html;

        /// <summary>
        /// iframe markup shown in textBox2 and copied by copyhtml_Click.
        /// </summary>
        public string embeddedhtml;

        /// <summary>
        /// Public view address shown in linkLabURL.
        /// </summary>
        public string url;
        
        /// <summary>
        /// Folder ID of the share; it is part of every URL built here.
        /// </summary>
        public long parentID;

        /// <summary>
        /// Share ID sent to the details, edit and delete calls; it stays 0 until a share is found
        /// or created.
        /// </summary>
        public long shareID;

        /// <summary>
        /// Publish name; it is URI-escaped in place during a new publish.
        /// </summary>
        public string name;

        /// <summary>
        /// Camera folder ID found by name in Save_Click; it stays at its previous value (0 at
        /// first) if no name matches.
        /// </summary>
        private long foleid;

        /// <summary>
        /// Query string passed to SyncAPIGetEditshare; it is rebuilt on every save.
        /// </summary>
        private String path;

        /// <summary>
        /// Category ID picked for the save, read from SelectedIndex at the combo's current
        /// position.
        /// </summary>
        private String catID;

        /// <summary>
        /// Share address appended to the social-share links in imageButton1_Click and
        /// imageButton2_Click.
        /// </summary>
        public string shareurl;

        /// <summary>
        /// Like pathname, but with a space before the closing backslash, so a folder stored with a
        /// trailing space in the name still matches.
        /// </summary>
        private string pathrename;
        
        /// <summary>
        /// Fills the controls from the camera before the form loads; the share data comes later, in
        /// PublishCamera_Load.
        /// </summary>
        public PublishCamera(CameraWindow camerawindow)
        {
            InitializeComponent();

            this.cw = camerawindow;
            this.labName.Text = this.cw.Camobject.name;
            this.textBoDescription.Text = this.cw.Camobject.name;
            // With no saved server URL, the RTMP field gets the default ingest address; otherwise
            // the stored one is shown.
            if (this.cw.Camobject.url == null)
            {
                this.texturl.Text = "rtmp://a.rtmp.youtube.com/live2";

            }
            else
                this.texturl.Text = this.cw.Camobject.url;

            this.textkey.Text = this.cw.Camobject.key;
            this.labwarning.Visible = false;
            this.labwarn.Visible = false;
            // Both checks can disable groupBox3 and each shows its own warning label, so a
            // non-RTSP camera on an unpaid account shows both lines.
            if (!cw.Camobject.settings.videosourcestring.StartsWith("rtsp://", StringComparison.OrdinalIgnoreCase))
            {
                groupBox3.Enabled = false;
                this.labwarning.Visible = true;
            }
            if (StaticViewModels.VMCameraAccount.CameraAccount.UserType != "Paid User")
            {
                groupBox3.Enabled = false;
                this.labwarn.Visible = true;
            }
            // The checkbox shows the inverse of the stored disable flag, so a camera with
            // disableliveField false opens with live streaming checked.
            this.checklive.Checked = !this.cw.Camobject.disableliveField;
        }

        //加载共享信息
        private void PublishCamera_Load(object sender, EventArgs e)
        {
            // Clears the earlier list so a failed fetch leaves null and the mode search below is
            // skipped.
            cloudCameras = null;
            // The form stays hidden while the share list is fetched and the layout is adjusted,
            // then Show() at the end displays it.
            this.Hide();
            //加载共享信息
            APIUtil.Instance.SyncAPIGetShareListDetail("/",
                _retCloudCameras =>
                {
                    cloudCameras = _retCloudCameras.ObjValue;
                    // Control changes run through mUISync so they happen on the UI thread even if
                    // the callback runs elsewhere.
                    mUISync.Execute(() =>
                    {
                        this.pathname = "\\" + this.cw.Camobject.name + "\\";
                        this.pathrename = "\\" + this.cw.Camobject.name + " \\";
                        int i;
                        if (cloudCameras != null)
                        {
                            // The loop does not break, so if several entries match, the last match
                            // sets parentID, shareID and the fields.
                            for (i = 0; i < cloudCameras.Count; i++)
                            {
                                if (this.pathname == cloudCameras[i].ObjPath || this.pathrename == cloudCameras[i].ObjPath)
                                {
                                    this.parentID = cloudCameras[i].ObjID;
                                    this.shareID = cloudCameras[i].ShareID;

                                    // Changing the button text switches the form into update mode;
                                    // the checks below and Save_Click test this exact text.
                                    this.Save.Text = "Save";
                                    this.textBoPublish.Text = cloudCameras[i].ShareName;
                                    // Permission 5 stands for comments on and 4 for off in
                                    // Save_Click, so any stored value under 5 clears the comments
                                    // box.
                                    if (cloudCameras[i].permissionID < 5)
                                    {
                                        this.checkBox2.Checked = false;
                                    }
                                    this.textBoDescription.Text = cloudCameras[i].ShareDescr;
                                }
                            }
                        }

                        // New-publish mode: the URL group, Delete button and share links are
                        // hidden because no share exists yet.
                        if (this.Save.Text == "Publish")
                        {
                            this.labURL.Visible = false;
                            this.labURL.Enabled = false;
                            this.linkLabURL.Visible = false;
                            this.linkLabURL.Enabled = false;

                            //获取分类id
                            FuncResult<Category> objCategoryID = APIUtil.Instance.SyncAPIGetCategoryID();

                            // A failed category lookup closes the form, because the combo cannot
                            // be preselected without it.
                            if (!objCategoryID.Result)
                            {
                                MessageBoxGalriTra.Show(this, "Failed to connect to " + WellaNoSystem.Instance.UrlBase + ". Please check your Internet connection status, or try again later.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                this.Close();
                                return;

                            }

                            this.categoryID = objCategoryID.ObjValue.CategoryID;
                            // Scans the 11 mapped IDs for the server's category; with no match the
                            // combo stays at -1 and Save_Click asks for a category.
                            for (int i1 = 0; i1 < 11; i1++)
                            {
                                if (SelectedIndex[i1] == this.categoryID)
                                {
                                    this.combCategory.SelectedIndex = i1;
                                    break;
                                }
                            }
                            this.groupBox2.Visible = false;
                            this.groupBox2.Enabled = false;
                            this.textBoDescription.Text = this.cw.Camobject.name;
                            this.textBoPublish.Text = this.cw.Camobject.name;
                            this.cw.published = false;
                            // Moves the bottom controls up and shrinks the containers by the
                            // hidden URL group's height; at design size this is 154, so Save moves
                            // from Y 572 to 418.
                            this.linkLabmanage.Location = new System.Drawing.Point(this.linkLabmanage.Location.X, this.linkLabmanage.Location.Y - this.groupBox2.Height);
                            this.Save.Location = new System.Drawing.Point(this.Save.Location.X, this.Save.Location.Y - this.groupBox2.Height);
                            this.tabselnetor.Height = this.tabselnetor.Height - this.groupBox2.Height;
                            this.borderPanel1.Height = this.borderPanel1.Height - this.groupBox2.Height;
                            this.Height = this.Height - this.groupBox2.Height;
                            this.Delete.Visible = false;
                            this.Delete.Enabled = false;
                        }
                        else
                        {
                            // Update mode: the agreement text and checkbox are hidden because the
                            // agreement was accepted at first publish.
                            this.Text = "Update Camera Publish";
                            this.labURL.Visible = true;
                            this.labURL.Enabled = true;
                            this.linkLabURL.Visible = true;
                            this.linkLabURL.Enabled = true;
                            this.Delete.Visible = true;
                            this.Delete.Enabled = true;
                            
                            this.checkBox3.Visible = false;
                            this.linkagreement.Visible = false;
                            // Builds the view address from UrlBase, the public-URL path, parentID,
                            // shareID and the unescaped publish name; linkLabURL_Click builds the
                            // same path.
                            this.url = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetPublicURL + "parentID" + this.parentID.ToString() + "/shareID" + this.shareID.ToString() + "/modelive/name" + this.textBoPublish.Text;

                            this.linkLabURL.Text = this.url;

                            this.shareurl = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetShareURL + "parentID" + this.parentID.ToString() + "/shareID" + this.shareID.ToString() + "/isEmbeddedtrue/" + this.textBoPublish.Text;
                            // Share details give the current searchable flag and category; without
                            // them the form closes rather than show stale values.
                            FuncResult<Sharedetails> objsharedetails = APIUtil.Instance.SyncAPIGetsharedetails(this.shareID);

                            if (!objsharedetails.Result || objsharedetails.ObjValue == null)
                            {
                                MessageBoxGalriTra.Show(this, "Failed to connect to " + WellaNoSystem.Instance.UrlBase + ". Please check your Internet connection status, or try again later.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                this.Close();
                                return;
                            }

                            // Stores the details globally; Save_Click loads them again before it
                            // updates.
                            StaticViewModels.VMCameraAccount.Sharedetails = objsharedetails.ObjValue;

                            // Only the exact value "Y" checks the searchable box; any other value
                            // clears it.
                            if (StaticViewModels.VMCameraAccount.Sharedetails.Searchable == "Y")
                            {
                                this.checkBox1.Checked = true;
                            }
                            else
                            {
                                this.checkBox1.Checked = false;
                            }
                            this.html = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetEmbeddedHtml + "parentID=" + this.parentID.ToString() + "&shareID=" + this.shareID.ToString() + "&isEmbedded=true&mode=live";
                            
                            // Selects the combo item whose mapped ID equals the share's CatID;
                            // with no match the earlier selection stays.
                            for (int i1 = 0; i1 < 11; i1++)
                            {
                                if (SelectedIndex[i1] == StaticViewModels.VMCameraAccount.Sharedetails.CatID)
                                {
                                    this.combCategory.SelectedIndex = i1;
                                    break;
                                }
                            }

                            this.groupBox1.Text = "Update Camera Publish";
                            this.groupBox2.Visible = true;
                            this.groupBox2.Enabled = true;
                            this.textBox1.Visible = false;
                            this.html = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetEmbeddedHtml + "parentID=" + this.parentID.ToString() + "&shareID=" + this.shareID.ToString() + "&isEmbedded=true&mode=live";

                            // The iframe takes the camera recorder's width and height, so the
                            // embed has the recording resolution.
                            this.embeddedhtml = "   <iframe src=\"" + this.html + "\"\r\n   width=\"" + this.cw.Camobject.recorder.recordWidth.ToString()
                                                       + "\"height=\"" + this.cw.Camobject.recorder.recordHeight.ToString() + "\"style=\"border:0px;overflow:hidden;\"scrolling=\"no\">\r\n   </iframe>";

                            this.textBox2.Text = this.embeddedhtml;
                            this.cw.published = true;
                            // Shrinks groupBox1 by the hidden agreement text box and checkbox plus
                            // a 10-pixel margin; at design size 402 - 107 - 18 - 10 = 267.
                            this.groupBox1.Height = this.groupBox1.Height - this.textBox1.Height - this.checkBox3.Height - 10;

                            // Everything below the group moves up by the same 125 pixels (107 +
                            // 18) the hidden controls took.
                            this.groupBox2.Location = new System.Drawing.Point(this.groupBox2.Location.X, this.groupBox2.Location.Y - this.textBox1.Height - this.checkBox3.Height);
                            this.linkLabmanage.Location = new System.Drawing.Point(this.linkLabmanage.Location.X, this.linkLabmanage.Location.Y - this.textBox1.Height - this.checkBox3.Height);
                            this.Save.Location = new System.Drawing.Point(this.Save.Location.X, this.Save.Location.Y - this.textBox1.Height - this.checkBox3.Height);
                            this.Delete.Location = new System.Drawing.Point(this.Delete.Location.X, this.Delete.Location.Y - this.textBox1.Height - this.checkBox3.Height);

                            this.tabselnetor.Height = this.tabselnetor.Height - this.textBox1.Height - this.checkBox3.Height;
                            this.borderPanel1.Height = this.borderPanel1.Height - this.textBox1.Height - this.checkBox3.Height;
                            this.Height = this.Height - this.textBox1.Height - this.checkBox3.Height;
                        }
                    });

                });
            Show();
        }


        //文本框关键值入口
        private void textBoPublish_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through ASCII digits, letters, '-', '_', space and backspace; any other key
            // shows a warning and is swallowed, matching the hint in label2.
            if (((e.KeyChar >= '0') && (e.KeyChar <= '9')) || ((e.KeyChar >= 'A') && (e.KeyChar <= 'Z'))
                                 || ((e.KeyChar >= 'a') && (e.KeyChar <= 'z')) || (e.KeyChar == '-') || (e.KeyChar == '_') || (e.KeyChar == ' ') || (e.KeyChar == '\b'))
                e.Handled = false;
            else
            {
                MessageBoxGalriTra.Show(this, "You can only enter numbers, letters, -, _ or space.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Validates the form, then creates a new share or updates the existing one, depending on
        /// whether Save.Text is "Publish" or "Save".
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            //保存时验证
            if (this.textBoPublish.Text == "")
            {
                MessageBoxGalriTra.Show(this, "Publish Name can't be empty, Please enter numbers, letters, -, _ or space.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (this.textBoDescription.Text == "")
            {
                MessageBoxGalriTra.Show(this, "Description can't be empty, Please enter message.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // New publish checks run in this order: agreement checkbox, confirmation dialog,
            // category; answering No ends the save.
            if (this.Save.Text == "Publish")
            {
                if (!this.checkBox3.Checked)
                {
                    MessageBoxGalriTra.Show(this, "Please read the Membership Agreement and check 'Yes,I agree'.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (MessageBoxGalriTra.Show(this, "Are you sure you want to publish this camera?", "Publish Camera", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                if (this.combCategory.SelectedIndex == -1)
                {
                    MessageBoxGalriTra.Show(this, "Category can't be empty, Please select.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //获取所有云相机列表
                this.cloudCameraslist = null;
                // The camera list is needed for the folder ID of the new share; the rest of the
                // publish runs in the callback on the UI thread.
                APIUtil.Instance.APIGetCameraList("/",
                    _retCloudCameras =>
                    {
                        this.cloudCameraslist = _retCloudCameras.ObjValue;

                        mUISync.Execute(() =>
                        {
                            //加载相机ID
                            if (cloudCameraslist != null)
                            {
                                for (int i = 0; i < cloudCameraslist.Count; i++)
                                {
                                    // Matches the camera folder by exact name; the last match
                                    // wins, and with none foleid keeps its previous value.
                                    if (this.cw.Camobject.name == cloudCameraslist[i].ObjName)
                                    {
                                        this.foleid = cloudCameraslist[i].ObjID;
                                    }
                                }
                            }
                            else
                            {
                                MessageBoxGalriTra.Show(this, "Failed to connect to " + WellaNoSystem.Instance.UrlBase + ". Please check your Internet connection status, or try again later.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                this.Close();
                                return;
                            }

                            // The current time in milliseconds since DateTime.MinValue is sent as
                            // rand, so each request carries a different value.
                            DateTime dt = DateTime.Now;
                            TimeSpan ts = new TimeSpan(dt.Ticks);
                            double rand = ts.TotalMilliseconds;
                            this.name = this.textBoPublish.Text;
                            String cname = this.cw.Camobject.name;
                            String searchablestr;
                            long permissionstr;
                            int comment;
                            if (this.checkBox1.Checked)
                                searchablestr = "Y";
                            else
                                searchablestr = "N";
                            // Comments checked sends permission 5 and Enablecomment 1; unchecked
                            // sends 4 and 0, the values the load path reads back.
                            if (this.checkBox2.Checked)
                            {
                                permissionstr = 5;
                                comment = 1;
                            }
                            else
                            {
                                permissionstr = 4;
                                comment = 0;
                            }
                            String shareDescr = this.textBoDescription.Text;
                            // Free-text values are escaped before they go into the query string,
                            // so spaces or '&' cannot break the parameters.
                            this.name =UriUtil.EscapeDataString(this.name);
                            shareDescr = UriUtil.EscapeDataString(shareDescr);
                            cname = UriUtil.EscapeDataString(cname);
                            
                            // Converts the combo position to its category ID; the check above
                            // makes sure the position is not -1.
                            this.catID = SelectedIndex[this.combCategory.SelectedIndex];
                            // shareID=0 asks for a new share; the folder path starts with an
                            // encoded backslash and other options are fixed, such as sharing to
                            // all members.
                            path = "&folderPath=%5C" + cname + "&shareName=" + this.name + "&shareDescr=" + shareDescr + "&folderID=" + this.foleid.ToString() + "&shareID=0&catID=" + catID + "&isShareToAllMembers=Y&subCatID=-1&sharepassword=&searchable=" + searchablestr + "&users=&pricePerFile=0.000&permissionID=" + permissionstr.ToString() + "&SendChgNotification=false&filters=&Enablecomment=" + comment.ToString() + "&rand=" + rand.ToString();

                            //添加共享
                            FuncResult<EditShare> objeditshare = APIUtil.Instance.SyncAPIGetEditshare(path);
                            
                            // The form is hidden and closed before the result is handled; its
                            // fields are still set afterwards and passed to MainForm.Editcamera.
                            this.Hide();
                            this.Close();
                            if (objeditshare.Result == true)
                            {
                                this.cw.published = true;
                                // The returned share ID is parsed as a long, with 0 when parsing
                                // fails.
                                this.shareID = StringUtil.StrToLong(objeditshare.ObjValue.ShareID, 0);
                                this.parentID = this.foleid;
                                // These addresses are built the same way as in the load path, now
                                // with the new share's IDs.
                                this.url = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetPublicURL + "parentID" + this.parentID.ToString() + "/shareID" + this.shareID.ToString() + "/modelive/name" + this.textBoPublish.Text;
                                this.linkLabURL.Text = this.url;
                                this.shareurl = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetShareURL + "parentID" + this.parentID.ToString() + "/shareID" + this.shareID.ToString() + "/isEmbeddedtrue/" + this.textBoPublish.Text;
                                FuncResult<Sharedetails> objsharedetails = APIUtil.Instance.SyncAPIGetsharedetails(this.shareID);
                                StaticViewModels.VMCameraAccount.Sharedetails = objsharedetails.ObjValue;
                                this.html = WellaNoSystem.Instance.UrlBase + APIURLsPool.API_GetEmbeddedHtml + "parentID=" + this.parentID.ToString() + "&shareID=" + this.shareID.ToString() + "&isEmbedded=true&mode=live";

                                this.embeddedhtml = "   <iframe src=\"" + this.html + "\"\r\n   width=\"" + this.cw.Camobject.recorder.recordWidth.ToString()
                                                      + "\"height=\"" + this.cw.Camobject.recorder.recordHeight.ToString() + "\"style=\"border:0px;overflow:hidden;\"scrolling=\"no\">\r\n   </iframe>";

                                MainForm.CurrentMainForm.Editcamera(this);
                                LogUtil.LogInfo("Publish camera " + this.cw.Camobject.name + " successfully.");
                            }
                            else
                            {
                                MessageBoxGalriTra.Show(this, "Publish this camera failed.", "Publish Camera", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                LogUtil.LogError(objeditshare.Description);
                            }
                        });
                    });
                
            }
            else
            {
                // Update path: the stored share details are fetched again so settings this form
                // does not edit can be sent back.
                FuncResult<Sharedetails> objsharedetails = APIUtil.Instance.SyncAPIGetsharedetails(this.shareID);
                
                if (!objsharedetails.Result)
                {
                    MessageBoxGalriTra.Show(this, "Failed to connect to " + WellaNoSystem.Instance.UrlBase + ". Please check your Internet connection status, or try again later.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                StaticViewModels.VMCameraAccount.Sharedetails = objsharedetails.ObjValue;
                string folderPath = StaticViewModels.VMCameraAccount.Sharedetails.FolderPath;
                string name = StaticViewModels.VMCameraAccount.Sharedetails.ShareName;
                String shareDescr = this.textBoDescription.Text;
                String parentfolderID = StaticViewModels.VMCameraAccount.Sharedetails.FolderID;
                String isShareToAll = StaticViewModels.VMCameraAccount.Sharedetails.isShareToAllMembers;
                String subCatID = StaticViewModels.VMCameraAccount.Sharedetails.SubCatID;
                String sharePassword = StaticViewModels.VMCameraAccount.Sharedetails.SharePassword;
                String searchableString = StaticViewModels.VMCameraAccount.Sharedetails.Searchable;
                String users = StaticViewModels.VMCameraAccount.Sharedetails.Users;
                Int64 pricePerFile = StaticViewModels.VMCameraAccount.Sharedetails.PricePerFile;
                Int64 permissionID = StaticViewModels.VMCameraAccount.Sharedetails.PermissionID;
                Boolean SendChgNotification = StaticViewModels.VMCameraAccount.Sharedetails.SendChgNotification;
                String enableComment = StaticViewModels.VMCameraAccount.Sharedetails.Enablecomment;

                // Only the searchable flag, comment permission, category, name and description
                // come from the form; folder, sharing, sub-category, price and notification come
                // from the fetched details.
                if (this.checkBox1.Checked)
                    searchableString = "Y";
                else
                    searchableString = "N";
                if (this.checkBox2.Checked)
                {
                    permissionID = 5;
                    enableComment = "1";
                }
                else
                {
                    permissionID = 4;
                    enableComment = "0";
                }
                DateTime dt = DateTime.Now;
                TimeSpan ts = new TimeSpan(dt.Ticks);
                double rand = ts.TotalMilliseconds;

                String sharename = this.textBoPublish.Text;
                String foldername = this.cw.Camobject.name;
                // In update mode the category is checked only after the details fetch, since the
                // combo can still be -1 if the stored CatID had no match.
                if (this.combCategory.SelectedIndex == -1)
                {
                    MessageBoxGalriTra.Show(this, "Category can't be empty, Please select.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                this.catID = SelectedIndex[this.combCategory.SelectedIndex];

                sharename = UriUtil.EscapeDataString(sharename);
                shareDescr = UriUtil.EscapeDataString(shareDescr);
                foldername = UriUtil.EscapeDataString(foldername);

                // The existing shareID makes the same edit call update the share; sharepassword
                // and users are sent empty whatever the details held.
                path = "&folderPath=%5C" + foldername + "&shareName=" + sharename + "&shareDescr=" + shareDescr + "&folderID=" + parentfolderID + "&shareID=" + this.shareID.ToString() + "&catID=" + this.catID + "&isShareToAllMembers=" + isShareToAll + "&subCatID=" + subCatID + "&sharepassword=&searchable=" + searchableString + "&users=&pricePerFile=" + pricePerFile.ToString() + "&permissionID=" + permissionID.ToString() + "&SendChgNotification=" + SendChgNotification.ToString() + "&filters=&Enablecomment=" + enableComment + "&rand=" + rand.ToString();

                FuncResult<EditShare> objeditshare = APIUtil.Instance.SyncAPIGetEditshare(path);

                if (objeditshare.Result == true)
                {
                    MessageBoxGalriTra.Show(this, "Update this camera publish successfully.", "Update Publish", MessageBoxButtons.OK);
                    LogUtil.LogInfo("Update camera publish " + this.cw.Camobject.name + " successfully.");
                }
                else
                {
                    MessageBoxGalriTra.Show(this, "Update this camera publish failed.", "Update Publish", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LogUtil.LogError(objeditshare.Description);
                }
                // The form closes after the update whether it worked or failed; the result is
                // shown in a message first.
                this.Close();
            }
        }

        private void lbPublished_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetPublishedUrl());
        }
        private void lbAgreement_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetAgreementUrl());
        }

        private void linkLabURL_Click(object sender, EventArgs e)
        {
            // Opens the public view through GetAutoLogonUrl, with the same path as the shown URL.
            String url = WellaNoSystem.Instance.GetAutoLogonUrl(APIURLsPool.API_GetPublicURL + "parentID" + this.parentID.ToString() + "/shareID" + this.shareID.ToString() + "/modelive/name" + this.textBoPublish.Text);
            BrowserUtil.Navigate(url);
        }

        private void linkLabURL_MouseEnter(object sender, EventArgs e)
        {
            // The label is capped at 360 pixels wide, so the tooltip shows the whole URL.
            this.toolTip1.SetToolTip(this.linkLabURL, this.linkLabURL.Text);
        }

        private void Copy_Click(object sender, EventArgs e)
        {
            // Copies the shown URL, then lets the main form show its copy feedback for this form.
            Clipboard.SetDataObject(this.linkLabURL.Text);
            MainForm.CurrentMainForm.Formcopy(this);
        }

        private void linkLabmanage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetManagePublishesUrl());
        }

        private void copyhtml_Click(object sender, EventArgs e)
        {
            // Copies the iframe markup; it is only built when a share exists, and the button's
            // group is hidden otherwise.
            Clipboard.SetDataObject(this.embeddedhtml);
            MainForm.CurrentMainForm.Formcopy(this);
        }

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // Opens a sharing page with a fixed encoded message and the unescaped shareurl
            // appended as the shared address.
            BrowserUtil.Navigate("https://www.facebook.com/sharer.php?t=Broadcast%20IP%20cameras%2Fwebcams%3B%20view%20published%20cameras%3B%20embed%20security%20camera%20live%20image%20%2F%20video%20stream%20in%20your%20own%20web%20page.&u=" + this.shareurl);
        }

        private void imageButton2_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate("https://twitter.com/intent/tweet?text=Broadcast%20IP%20cameras%2Fwebcams%3B%20view%20published%20cameras%3B%20embed%20security%20camera%20live%20image%20%2F%20video%20stream%20in%20your%20own%20web%20page.&url=" + this.shareurl);
        }

        /// <summary>
        /// Deleting needs a confirmation; only on success is the camera marked unpublished and the
        /// form closed, so a failure leaves the form open.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            if (MessageBoxGalriTra.Show(this, "Are you sure you want to delete this camera publish?", "Delete Publish", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            FuncResult<DeleteShare> objdeleteshare = APIUtil.Instance.SyncAPIDeleteShare(this.shareID);

            if (objdeleteshare.Result == true)
            {
                this.cw.published = false;
                MessageBoxGalriTra.Show(this, "Delete this camera publish successfully.", "Delete Publish", MessageBoxButtons.OK);
                LogUtil.LogInfo("Delete camera publish " + this.cw.Camobject.name + " successfully.");
                this.Close();
            }
            else
            {
                MessageBoxGalriTra.Show(this, "Delete camera publish failed.", "Delete Publish", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LogUtil.LogError(objdeleteshare.Description);
            }
        }

        private void imageButton1_MouseMove(object sender, EventArgs e)
        {
            this.imageButton1.Cursor = System.Windows.Forms.Cursors.Hand;
        }
        private void imageButton2_MouseMove(object sender, EventArgs e)
        {
            imageButton2.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void borderPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Saves the live-stream server and key; with live streaming on, the target is tested by
        /// opening an encoder to it before saving.
        /// </summary>
        private void Publish_Click(object sender, EventArgs e)
        {
            VideoFileReader reader = new VideoFileReader();
            try
            {
                if (this.texturl.Text == "" || this.textkey.Text == "")
                {
                    MessageBoxGalriTra.Show(this, "RTMP Server and Youtube Security Key cannot be empty.", "Warning", MessageBoxButtons.OK);
                    return;
                }
                string videosourcestring = this.cw.Camobject.settings.videosourcestring;
                string rtmpURL = "";

                // The stream target is the server field, a slash, then the key, for example the
                // default server followed by "/" and the key.
                rtmpURL = this.texturl.Text + "/" + this.textkey.Text;
                this.ShowMessage("Saving...");
                // With live streaming off the settings are stored without a connection test and
                // the camera is marked as not streaming.
                if (!checklive.Checked)
                {
                    cw.Camobject.enablelive = false;
                    cw.Camobject.disablelive = true;
                    cw.Camobject.url = this.texturl.Text;
                    cw.Camobject.key = this.textkey.Text;

                    MessageBoxGalriTra.Show(this, "Save the setting successfully.", "", MessageBoxButtons.OK);
                    this.Close();

                }
                else
                {
                    // The connection test runs on a thread-pool thread so opening the encoder does
                    // not block the form.
                    ThreadPool.QueueUserWorkItem(
                        obj =>
                        {
                            var localwriter = new VideoFileWriter();
                            // Opens a 640x480, 25 fps H.264 stream at 1600000 bit/s with no audio;
                            // if IsOpen is true afterwards, the server and key are taken as valid.
                            localwriter.Open(rtmpURL, 640, 480, true, 25f, VideoCodec.H264, 1600000, AudioCodec.None, 0, 0, 0, 0);
                            bool valid = localwriter.IsOpen;
                            mUISync.Execute(() =>
                            {
                                this.HideMessage();
                                if (valid)
                                {
                                    localwriter.Close();
                                    // The test writer is closed first, then the camera is flagged
                                    // for restart so it starts streaming with the new URL and key.
                                    this.cw.IsNeedRestart = true;

                                    cw.Camobject.enablelive = true;
                                    cw.Camobject.disablelive = false;
                                    cw.Camobject.url = this.texturl.Text;
                                    cw.Camobject.key = this.textkey.Text;
                                    MessageBoxGalriTra.Show(this, "Save the setting successfully.", "", MessageBoxButtons.OK);
                                    this.Close();
                                }
                                else
                                {
                                    // On failure nothing is stored and the form stays open for
                                    // another try.
                                    MessageBoxGalriTra.Show(this, "Please enter correct RTMP Server and Youtube Security Key.", "Warning", MessageBoxButtons.OK);
                                }
                            });
                        });
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions raised on the UI thread in this handler and logs them;
                // exceptions inside the thread-pool callback are not caught here.
                reader.Close();
                reader.Dispose();
                LogUtil.LogError(ex);

            }
        }

        private void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help page named by the link text in the default browser.
            BrowserUtil.Navigate("https://support.google.com/youtube/answer/9227510?hl=en&ref_topic=9257984");
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate("https://support.google.com/youtube/answer/2474026?hl=en&ref_topic=9257984");
        }
    }
}
