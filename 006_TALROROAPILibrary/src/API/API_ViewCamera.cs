/*
 * Builds signed-in links to the camera folder list and to the online player for one camera, with
 * no server request. Both request overrides throw NotSupportedException. Each URL gets the session
 * ID and is then passed through GetAutoLogonUrl.
 */
using System;
using System.Windows;

using TALRORO.WindowsPhoneDataEntities;
using TALRORO.Common.Util;
using TALRORO.Common;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
	public class API_ViewCamera: APIBase<string>
	{

		public override void SendRequestToServer ()
		{
			throw new NotSupportedException ();
		}

		protected override void EndRequestToServer (FuncResult<bool> fRet)
		{
			throw new NotSupportedException ();
		}

		public string GetCameraListUrl()
		{
			string file = "/file/CameraFolderList.aspx";
			string toURL = GetBaseUrlWithSessionID (file);
			toURL = WellaNoSystem.Instance.GetAutoLogonUrl (toURL);
			return toURL;
		}

		public string GetCameraUrl(string cameraName)
		{
			string file = "/api/camera/visitonlineplayer.aspx";
			string toURL = GetBaseUrlWithSessionID (file);
			// The camera name is escaped so reserved characters cannot break the query. It is
			// appended with '&' after whatever query GetBaseUrlWithSessionID produced.
			toURL = toURL + "&cameraname=" + UriUtil.EscapeDataString (cameraName);
			toURL = WellaNoSystem.Instance.GetAutoLogonUrl (toURL);
			return toURL;
		}
	}
}
