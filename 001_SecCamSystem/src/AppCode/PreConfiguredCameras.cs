/*
 * Fetches camera configuration XML from the server for the current session and saves it as
 * objects.xml in the camera account directory. DownloadPreConfiguredXML must run first, since
 * CopyToPersonalDir writes only the text stored in configXML.
 */
using System;
using System.Text;
using System.Net;
using TALRORO.Common;
using TALRORO.Common.Util;
using System.IO;
using SecCamSystem.Forms;

namespace SecCamSystem.AppCode
{
    public class PreConfiguredCameras
    {
        private FormBase _frmBase;
        private string configXML;

        public PreConfiguredCameras(FormBase frmBase)
        {
            _frmBase = frmBase;
        }

        public string ConfigurationXML
        {
            get { return configXML; }
        }

        public bool DownloadPreConfiguredXML()
        {
            string url = WellaNoSystem.Instance.UrlBase + "/api/camera/VSSGetPreConfigXML.aspx?sesID=" + WellaNoSystem.Instance.SessionID;

            try
            {
                WebClient client = new WebClient();
                configXML = client.DownloadString(url);
            }
            catch (Exception exp)
            {
                LogUtil.LogError(exp);
            }

            // A failed download is logged, not thrown; configXML keeps any earlier value, so this
            // can return true after a failure if a previous call succeeded.
            return !string.IsNullOrEmpty(configXML);
        }

        public bool CopyToPersonalDir()
        {
            string file = Program.GetCameraAccountXMLPath("objects.xml");
            // Returns false without writing when nothing has been downloaded.
            if (string.IsNullOrEmpty(configXML))
            {
                return false;
            }

            try
            {
                System.IO.File.WriteAllText(file, configXML, Encoding.UTF8);
            }
            catch (Exception exp)
            {
                LogUtil.LogError(exp);
                return false;
            }

            return true;
        }
    }
}
