/*
 * Fetches camera and live-streaming settings from the server's camera settings page and turns the
 * reply into a UrlSettings object. SendRequestToServer builds the session URL and starts the
 * request, and EndRequestToServer later receives whether the exchange succeeded. On success
 * GetValueFromServer reads the named keys from mapResults. ActionCallback gets the result either
 * way.
 */
using System;
using System.Windows;

using TALRORO.WindowsPhoneDataEntities;
using TALRORO.Common.Util;
using TALRORO.Common;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
	public class APIGetSettings : APIBase<UrlSettings>
	{
		/// <summary>
		/// Holds the last URL built by SendRequestToServer.
		/// </summary>
		private string apiURL;

		public override void SendRequestToServer()
		{
			apiURL = GetBaseUrlWithSessionID("/API/Camera/Settings.aspx");
			BeginSendRequest(apiURL, "");
		}

		protected override void EndRequestToServer(FuncResult<bool> fRet)
		{
			// The result is created before the success check, so after a failed request the
			// callback still runs, but no settings are filled in here.
			FuncResult<UrlSettings> fres = new FuncResult<UrlSettings>();
			if (fRet.Result)
			{
				GetValueFromServer(fres);
			}
			if (ActionCallback != null)
			{
				ActionCallback(fres);
			}
		}

		protected override void GetValueFromServer(FuncResult<UrlSettings> fres)
		{
			// The lookups below read mapResults, so the base call runs first.
			base.GetValueFromServer(fres);
			string ftpHosting = string.Empty;
			string portNum = string.Empty;
			string streamAPI = string.Empty;
			string thumbAPI = string.Empty;
			string autodetect = string.Empty;

			mapResults.TryGetValue("RETURN_FTPHOSTING", out ftpHosting);
			mapResults.TryGetValue("RETURN_PORT", out portNum);
			mapResults.TryGetValue("RETURN_STEAMINGAPI", out streamAPI);
			mapResults.TryGetValue("RETURN_THUMBNAILAPI", out thumbAPI);
			mapResults.TryGetValue("RETURN_AUTODETECTCAMERA", out autodetect);
			string relayserver = string.Empty;
			mapResults.TryGetValue("RETURN_TURNSERVERIPADDRESS", out relayserver);
            string RTC_Paid_FreeTry_time_p2p = string.Empty;
            mapResults.TryGetValue("RETURN_PAIDUSERP2PLIVEDURATION", out RTC_Paid_FreeTry_time_p2p);
            string RTC_Free_time_p2p = string.Empty;
            mapResults.TryGetValue("RETURN_FREEUSERP2PLIVEDURATION", out RTC_Free_time_p2p);
            string RTC_Paid_FreeTry_time_relay = string.Empty;
            mapResults.TryGetValue("RETURN_PAIDUSERLIVEDURATION", out RTC_Paid_FreeTry_time_relay);
            string RTC_Free_time_relay = string.Empty;
            mapResults.TryGetValue("RETURN_FREEUSERLIVEDURATION", out RTC_Free_time_relay);

            // StrToBool falls back to false for a value it cannot read, but if reading or parsing
            // throws, the flag becomes true instead.
            bool IsUseCameralicense = false;
			try {
				IsUseCameralicense = StringUtil.StrToBool (mapResults ["RETURN_USERLICENSEBOUND"], false);
			} catch (Exception) {
                IsUseCameralicense = true;
            }

            // A missing or empty auto-detect value counts as enabled.
            if (string.IsNullOrEmpty(autodetect))
			{
				autodetect = "true";
			}

			UrlSettings curSettings = new UrlSettings()
			{
				FTPHosting = ftpHosting,
				PortNum = portNum,
				StreamAPI = streamAPI,
				ThumbAPI = thumbAPI,
				AutoDetectCamera = this.CompareString (autodetect, "true"),
				RTC_relay_IP = relayserver,
				RTC_Paid_FreeTry_time_p2p = RTC_Paid_FreeTry_time_p2p,
				RTC_Free_time_p2p = RTC_Free_time_p2p,
				RTC_Paid_FreeTry_time_relay = RTC_Paid_FreeTry_time_relay,
				RTC_Free_time_relay = RTC_Free_time_relay,
				IsUseCameralicense = IsUseCameralicense
			};

			fres.ObjValue = curSettings;
		}

		/// <summary>
		/// Case-insensitive equality, so "TRUE" and "True" both match "true".
		/// </summary>
		private bool CompareString(string A, string B)
		{
			return string.Compare(A, B, true) == 0;
		}
	}
}
