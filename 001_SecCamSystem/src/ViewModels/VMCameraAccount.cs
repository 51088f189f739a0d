using System;
using TALRORO.APILibrary;
using TALRORO.Common.Enums;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem.ViewModels
{
    /// <summary>
    /// The camera plan of the signed-in account (licences, user type, expiry) and its share
    /// details. LoadSync asks the service and raises Loaded or FailLoaded.
    /// </summary>
    public class VMCameraAccount
    {
        public AccountBalance4Camera CameraAccount { get; set; }

        public Sharedetails Sharedetails { get; set; }

        /// <summary>Cameras this computer uses; MainForm keeps it equal to Cameras.Count.</summary>
        public int LocalUsedLicences { get; set; }

        public event EventHandler Loaded;

        public event TEventHanlder<string> FailLoaded;

        public bool LoadSync()
        {
            string error;
            try
            {
                FuncResult<AccountBalance4Camera> res = APIUtil.Instance.SyncAPIGetAccountBalance4Camera(EnumCameraType.Camera);
                if (res != null && res.Result && res.ObjValue != null)
                {
                    CameraAccount = res.ObjValue;
                    Loaded?.Invoke(this, EventArgs.Empty);
                    return true;
                }
                error = res == null || string.IsNullOrEmpty(res.Description) ? Resources.AppResource.FailedGetAccountBalance : res.Description;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                error = ex.Message;
            }
            FailLoaded?.Invoke(this, new TEventArgs<string>(error));
            return false;
        }
    }
}
