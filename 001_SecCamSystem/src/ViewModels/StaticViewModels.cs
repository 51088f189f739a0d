using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem.ViewModels
{
    /// <summary>
    /// The view models the windows share: the camera account, the account balance and the
    /// service settings of the signed-in user.
    /// </summary>
    public class StaticViewModels
    {
        public static VMCameraAccount VMCameraAccount { get; set; } = new VMCameraAccount();

        public static VMBalance VmBalance { get; set; } = new VMBalance();

        public static UrlSettings VmSettings { get; set; }
    }
}
