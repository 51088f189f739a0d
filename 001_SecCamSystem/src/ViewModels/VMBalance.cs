using System;
using TALRORO.APILibrary;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem.ViewModels
{
    /// <summary>
    /// Cash and storage of the signed-in account. IsLoaded turns true after the first answer of
    /// the service; Balance stays null when that answer was a failure.
    /// </summary>
    public class VMBalance
    {
        public bool IsLoaded { get; set; }

        public AccountBalance Balance { get; set; }

        public void LoadSync()
        {
            try
            {
                FuncResult<AccountBalance> res = APIUtil.Instance.SyncAPIGetAccountBalance();
                Balance = res != null && res.Result ? res.ObjValue : null;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                Balance = null;
            }
            IsLoaded = true;
        }
    }
}
