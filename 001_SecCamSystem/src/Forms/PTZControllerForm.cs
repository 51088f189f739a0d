/*
 * Sends pan, tilt and zoom commands over HTTP to the camera shown in a CameraWindow. Setting
 * CameraControl looks up that camera's model among the models read from PTZ2.xml. The seven
 * buttons are enabled only when a model is found. Each button holds a selector that picks one
 * command string from the model's Commands. SendCommand builds the address with CommandUrl and
 * requests it on a thread-pool thread with a 5-second timeout. The result is posted back to the
 * status label through BeginInvoke. The XML classes at the end map the file's Camera elements and
 * their attributes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using TALRORO.Common.Util;
using SecCamSystem.Controls;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Pan, tilt and zoom of the selected camera. The camera's ptz setting picks a model of
    /// XML\PTZ2.xml, whose commands are addresses on the camera, requested with the camera's
    /// user name and password.
    /// </summary>
    public class PTZControllerForm : FormBase
    {
        private readonly Label lblCamera = new Label();
        private readonly Label lblStatus = new Label();
        /// <summary>
        /// Kept so the CameraControl setter can enable or disable every button together.
        /// </summary>
        private readonly Button[] buttons;
        private CameraWindow cameraControl;
        /// <summary>
        /// Null when no camera is set or its ptz id matches no model; SendCommand then does
        /// nothing.
        /// </summary>
        private PTZSettings2Camera model;

        public PTZControllerForm()
        {
            this.Text = "PTZ Control";
            this.AllowResize = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(240, 250);
            lblCamera.Location = new Point(12, 36);
            lblCamera.Size = new Size(216, 18);
            lblStatus.Location = new Point(12, 222);
            lblStatus.Size = new Size(216, 18);
            lblStatus.ForeColor = Color.Gray;
            this.Controls.Add(lblCamera);
            this.Controls.Add(lblStatus);
            buttons = new[]
            {
                NewButton("Up", 85, 60, m => m.Up),
                NewButton("Left", 15, 100, m => m.Left),
                NewButton("Stop", 85, 100, m => m.Stop),
                NewButton("Right", 155, 100, m => m.Right),
                NewButton("Down", 85, 140, m => m.Down),
                NewButton("Zoom +", 40, 180, m => m.ZoomIn),
                NewButton("Zoom -", 130, 180, m => m.ZoomOut)
            };
        }

        /// <summary>
        /// The selector is captured by the click handler, so the command is read from whichever
        /// model is current at click time, not at construction.
        /// </summary>
        private Button NewButton(string text, int x, int y, Func<PTZSettings2CameraCommands, string> command)
        {
            var b = new Button { Text = text, Location = new Point(x, y), Size = new Size(70, 32) };
            b.Click += (s, e) => SendCommand(command);
            this.Controls.Add(b);
            return b;
        }

        /// <summary>The camera the buttons move; the PTZ model is looked up again.</summary>
        public CameraWindow CameraControl
        {
            get { return cameraControl; }
            set
            {
                cameraControl = value;
                // FindModel reads the XML file again on every set, so edits to PTZ2.xml are picked
                // up the next time a camera is chosen.
                model = value != null ? FindModel(value.Camobject.ptz) : null;
                lblCamera.Text = value != null ? value.Camobject.name : "No camera selected";
                // The message appears only when a camera is set but has no model; every other case
                // clears it.
                lblStatus.Text = value != null && model == null ? "This camera has no PTZ control." : "";
                foreach (Button b in buttons)
                {
                    b.Enabled = model != null;
                }
            }
        }

        /// <summary>The PTZ model with this id in PTZ2.xml; null for -1 or an unknown id.</summary>
        public static PTZSettings2Camera FindModel(int id)
        {
            // A negative id returns without reading the file; if several models share an id, the
            // first one in the file wins.
            return id < 0 ? null : Models().FirstOrDefault(c => c.id == id);
        }

        /// <summary>The PTZ models of PTZ2.xml (the data folder's copy, else the program's).</summary>
        public static PTZSettings2Camera[] Models()
        {
            // The data folder's copy is preferred; the program folder's copy is used only when
            // that file does not exist.
            string path = Program.AppDataPath + Program.XML_PTZ2;
            if (!File.Exists(path))
            {
                path = Path.Combine(Application.StartupPath, Program.XML_PTZ2);
            }
            var settings = (PTZSettings2)XMLUtil.ReadXml(typeof(PTZSettings2), path, FileMode.Open);
            // A failed read, or a file without Camera elements, gives an empty array, so FindModel
            // returns null.
            return settings != null && settings.Camera != null ? settings.Camera : new PTZSettings2Camera[0];
        }

        /// <summary>The address of a command on the camera: prefix, host and port, then the
        /// command with [USERNAME], [PASSWORD] and [CHANNEL] filled in.</summary>
        public static string CommandUrl(PTZSettings2Camera model, objectsCamera camera, string command)
        {
            var s = camera.settings;
            // The camera's own port wins when it is positive; 0 or less falls back to the model's
            // port, which defaults to 80.
            int port = s.IPPort > 0 ? s.IPPort : model.port;
            // The user name and password are percent-escaped because they become part of the
            // address; the channel goes in as it is, or "0" when unset.
            string cmd = command.Replace("[USERNAME]", Uri.EscapeDataString(s.login ?? ""))
                .Replace("[PASSWORD]", Uri.EscapeDataString(s.password ?? ""))
                .Replace("[CHANNEL]", s.ptzchannel ?? "0");
            // The leading slash is trimmed so exactly one separates port and command: port 8080
            // and "/move?dir=up" give prefix + IP + ":8080/move?dir=up".
            return model.prefix + s.IP + ":" + port + "/" + cmd.TrimStart('/');
        }

        private void SendCommand(Func<PTZSettings2CameraCommands, string> command)
        {
            if (cameraControl == null || model == null || model.Commands == null)
            {
                return;
            }
            // A null or empty attribute for this button means the model lacks that command, so no
            // request is made.
            string cmd = command(model.Commands);
            if (string.IsNullOrEmpty(cmd))
            {
                lblStatus.Text = "This camera does not support it.";
                return;
            }
            // The camera object and the address are taken on the UI thread before queueing, so the
            // worker uses them even if CameraControl changes meanwhile.
            objectsCamera camera = cameraControl.Camobject;
            string url = CommandUrl(model, camera, cmd);
            lblStatus.Text = "Sending...";
            ThreadPool.QueueUserWorkItem(delegate
            {
                string result;
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = 5000;
                    request.UserAgent = camera.settings.useragent;
                    if (!string.IsNullOrEmpty(camera.settings.login))
                    {
                        // Credentials are set only when a login exists; they are sent in addition
                        // to any the command puts into the address.
                        request.Credentials = new NetworkCredential(camera.settings.login, camera.settings.password);
                    }
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        // GetResponse throws for error status codes, so only answers it accepts
                        // reach this line; failures show their message instead.
                        result = "OK (" + (int)response.StatusCode + ")";
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError("PTZ " + url + ": " + ex.Message);
                    result = ex.Message;
                }
                // The window may have closed while the request ran, and BeginInvoke needs a live
                // handle.
                if (!this.IsDisposed && this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => lblStatus.Text = result));
                }
            });
        }
    }

    /// <summary>XML\PTZ2.xml: the PTZ models.</summary>
    [XmlRoot("PTZSettings2")]
    public class PTZSettings2
    {
        /// <summary>
        /// Maps the repeated Camera elements directly under the root to this array, without a
        /// wrapper element.
        /// </summary>
        [XmlElement("Camera")]
        public PTZSettings2Camera[] Camera;
    }

    /// <summary>
    /// One PTZ model; prefix and port keep these defaults when the attributes are absent.
    /// </summary>
    public class PTZSettings2Camera
    {
        [XmlAttribute]
        public int id;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string prefix = "http://";
        [XmlAttribute]
        public int port = 80;
        public PTZSettings2CameraCommands Commands;
    }

    /// <summary>
    /// Each attribute is a command address relative to the host; an absent one stays null and
    /// disables nothing, but its click reports that the camera does not support it.
    /// </summary>
    public class PTZSettings2CameraCommands
    {
        [XmlAttribute]
        public string Up;
        [XmlAttribute]
        public string Down;
        [XmlAttribute]
        public string Left;
        [XmlAttribute]
        public string Right;
        [XmlAttribute]
        public string Stop;
        [XmlAttribute]
        public string ZoomIn;
        [XmlAttribute]
        public string ZoomOut;
    }
}
