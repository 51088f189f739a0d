namespace SecCamSystem.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SecCamSystem.Resources.AppResource", typeof(AppResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string aboutTitle {
            get {
                return ResourceManager.GetString("aboutTitle", resourceCulture);
            }
        }
        
        internal static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        internal static string AccountExpired {
            get {
                return ResourceManager.GetString("AccountExpired", resourceCulture);
            }
        }
        
        internal static string AccountIndebets {
            get {
                return ResourceManager.GetString("AccountIndebets", resourceCulture);
            }
        }
        
        internal static string AddCameraToServerError {
            get {
                return ResourceManager.GetString("AddCameraToServerError", resourceCulture);
            }
        }
        
        internal static string AddURLdirectly {
            get {
                return ResourceManager.GetString("AddURLdirectly", resourceCulture);
            }
        }
        
        internal static string AllAdaptors {
            get {
                return ResourceManager.GetString("AllAdaptors", resourceCulture);
            }
        }
        
        internal static string Alreadyadded {
            get {
                return ResourceManager.GetString("Alreadyadded", resourceCulture);
            }
        }
        
        internal static string AnswerWrong {
            get {
                return ResourceManager.GetString("AnswerWrong", resourceCulture);
            }
        }
        
        internal static string AreyousureCloseConfirmRecord {
            get {
                return ResourceManager.GetString("AreyousureCloseConfirmRecord", resourceCulture);
            }
        }
        
        internal static string AreYouSureDeleteCamera {
            get {
                return ResourceManager.GetString("AreYouSureDeleteCamera", resourceCulture);
            }
        }
        
        internal static string AreyousureDeletelogfile {
            get {
                return ResourceManager.GetString("AreyousureDeletelogfile", resourceCulture);
            }
        }
        
        internal static string Areyousuredeleteschedule {
            get {
                return ResourceManager.GetString("Areyousuredeleteschedule", resourceCulture);
            }
        }
        
        internal static string AreyousureDeleteVideos {
            get {
                return ResourceManager.GetString("AreyousureDeleteVideos", resourceCulture);
            }
        }
        
        internal static string AreyousureDisableRecording {
            get {
                return ResourceManager.GetString("AreyousureDisableRecording", resourceCulture);
            }
        }
        
        internal static string AreyousureRemoveLockPassword {
            get {
                return ResourceManager.GetString("AreyousureRemoveLockPassword", resourceCulture);
            }
        }
        
        internal static string Areyousuretoexit {
            get {
                return ResourceManager.GetString("Areyousuretoexit", resourceCulture);
            }
        }
        
        internal static string Areyousuretologoff {
            get {
                return ResourceManager.GetString("Areyousuretologoff", resourceCulture);
            }
        }
        
        internal static string Calibrating {
            get {
                return ResourceManager.GetString("Calibrating", resourceCulture);
            }
        }
        
        internal static string CameraAdd_CameraInternalError {
            get {
                return ResourceManager.GetString("CameraAdd_CameraInternalError", resourceCulture);
            }
        }
        
        internal static string CameraAdd_URLNotWork {
            get {
                return ResourceManager.GetString("CameraAdd_URLNotWork", resourceCulture);
            }
        }
        
        internal static string CameraAdd_Verifying {
            get {
                return ResourceManager.GetString("CameraAdd_Verifying", resourceCulture);
            }
        }
        
        internal static string CameraAdded {
            get {
                return ResourceManager.GetString("CameraAdded", resourceCulture);
            }
        }
        
        internal static string CameraAddWarning {
            get {
                return ResourceManager.GetString("CameraAddWarning", resourceCulture);
            }
        }
        
        internal static string CameraLauchingError {
            get {
                return ResourceManager.GetString("CameraLauchingError", resourceCulture);
            }
        }
        
        internal static string CameraNotWorking {
            get {
                return ResourceManager.GetString("CameraNotWorking", resourceCulture);
            }
        }
        
        internal static string CameraScanSuccess {
            get {
                return ResourceManager.GetString("CameraScanSuccess", resourceCulture);
            }
        }
        
        internal static string CamerasNotLoadedVLC {
            get {
                return ResourceManager.GetString("CamerasNotLoadedVLC", resourceCulture);
            }
        }
        
        internal static string CameraStopped {
            get {
                return ResourceManager.GetString("CameraStopped", resourceCulture);
            }
        }
        
        internal static string CameraString {
            get {
                return ResourceManager.GetString("CameraString", resourceCulture);
            }
        }
        
        internal static string CamSetting_invalid_resolution {
            get {
                return ResourceManager.GetString("CamSetting_invalid_resolution", resourceCulture);
            }
        }
        
        internal static string camWindow_tip_motiondetected {
            get {
                return ResourceManager.GetString("camWindow_tip_motiondetected", resourceCulture);
            }
        }
        
        internal static string camWindow_tip_nomotion {
            get {
                return ResourceManager.GetString("camWindow_tip_nomotion", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string CannotConectSever {
            get {
                return ResourceManager.GetString("CannotConectSever", resourceCulture);
            }
        }
        
        internal static string CannotTakePhoto {
            get {
                return ResourceManager.GetString("CannotTakePhoto", resourceCulture);
            }
        }
        
        internal static string ChangePasswordSuccess {
            get {
                return ResourceManager.GetString("ChangePasswordSuccess", resourceCulture);
            }
        }
        
        internal static string CheckSubscriptionLevel {
            get {
                return ResourceManager.GetString("CheckSubscriptionLevel", resourceCulture);
            }
        }
        
        internal static string ClickaCamera {
            get {
                return ResourceManager.GetString("ClickaCamera", resourceCulture);
            }
        }
        
        internal static string CommandNotSupported {
            get {
                return ResourceManager.GetString("CommandNotSupported", resourceCulture);
            }
        }
        
        internal static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        internal static string confirmpasswordtxt {
            get {
                return ResourceManager.GetString("confirmpasswordtxt", resourceCulture);
            }
        }
        
        internal static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        internal static string Connecting_Timedout {
            get {
                return ResourceManager.GetString("Connecting_Timedout", resourceCulture);
            }
        }
        
        internal static string Connecting_Unauthorized {
            get {
                return ResourceManager.GetString("Connecting_Unauthorized", resourceCulture);
            }
        }
        
        internal static string ConnectingToSelneTor {
            get {
                return ResourceManager.GetString("ConnectingToSelneTor", resourceCulture);
            }
        }
        
        internal static string ControlRes_AddBundledService {
            get {
                return ResourceManager.GetString("ControlRes_AddBundledService", resourceCulture);
            }
        }
        
        internal static string ControlRes_AddCam_AddTimestamp {
            get {
                return ResourceManager.GetString("ControlRes_AddCam_AddTimestamp", resourceCulture);
            }
        }
        
        internal static string ControlRes_AddCam_FlipX {
            get {
                return ResourceManager.GetString("ControlRes_AddCam_FlipX", resourceCulture);
            }
        }
        
        internal static string ControlRes_AddCam_FlipY {
            get {
                return ResourceManager.GetString("ControlRes_AddCam_FlipY", resourceCulture);
            }
        }
        
        internal static string ControlRes_AddCam_Rotate90 {
            get {
                return ResourceManager.GetString("ControlRes_AddCam_Rotate90", resourceCulture);
            }
        }
        
        internal static string ControlRes_AutoScanCameras {
            get {
                return ResourceManager.GetString("ControlRes_AutoScanCameras", resourceCulture);
            }
        }
        
        internal static string DeleteRecordFiles {
            get {
                return ResourceManager.GetString("DeleteRecordFiles", resourceCulture);
            }
        }
        
        internal static string DifferentNewPassword {
            get {
                return ResourceManager.GetString("DifferentNewPassword", resourceCulture);
            }
        }
        
        internal static string DigitalPTZonly {
            get {
                return ResourceManager.GetString("DigitalPTZonly", resourceCulture);
            }
        }
        
        internal static string DisableEncrypt {
            get {
                return ResourceManager.GetString("DisableEncrypt", resourceCulture);
            }
        }
        
        internal static string Discardcamera {
            get {
                return ResourceManager.GetString("Discardcamera", resourceCulture);
            }
        }
        
        internal static string Disconnected {
            get {
                return ResourceManager.GetString("Disconnected", resourceCulture);
            }
        }
        
        internal static string DownLoadFailed {
            get {
                return ResourceManager.GetString("DownLoadFailed", resourceCulture);
            }
        }
        
        internal static string DriveNoExit {
            get {
                return ResourceManager.GetString("DriveNoExit", resourceCulture);
            }
        }
        
        internal static string EnableEncrypt {
            get {
                return ResourceManager.GetString("EnableEncrypt", resourceCulture);
            }
        }
        
        internal static string EncryptionSetSuccess {
            get {
                return ResourceManager.GetString("EncryptionSetSuccess", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ExitMess {
            get {
                return ResourceManager.GetString("ExitMess", resourceCulture);
            }
        }
        
        internal static string FailDeallocateLicense {
            get {
                return ResourceManager.GetString("FailDeallocateLicense", resourceCulture);
            }
        }
        
        internal static string FailedChangeName {
            get {
                return ResourceManager.GetString("FailedChangeName", resourceCulture);
            }
        }
        
        internal static string FailedConnectSelnetor {
            get {
                return ResourceManager.GetString("FailedConnectSelnetor", resourceCulture);
            }
        }
        
        internal static string FailedGetAccountBalance {
            get {
                return ResourceManager.GetString("FailedGetAccountBalance", resourceCulture);
            }
        }
        
        internal static string FailedToGetAccountInfoFromServer {
            get {
                return ResourceManager.GetString("FailedToGetAccountInfoFromServer", resourceCulture);
            }
        }
        
        internal static string FailedToGetCameraListFromServer {
            get {
                return ResourceManager.GetString("FailedToGetCameraListFromServer", resourceCulture);
            }
        }
        
        internal static string Failtofindurl {
            get {
                return ResourceManager.GetString("Failtofindurl", resourceCulture);
            }
        }
        
        internal static string Finishscan {
            get {
                return ResourceManager.GetString("Finishscan", resourceCulture);
            }
        }
        
        internal static string forgotPassword {
            get {
                return ResourceManager.GetString("forgotPassword", resourceCulture);
            }
        }
        
        internal static string FormTitl_DeleteCamera {
            get {
                return ResourceManager.GetString("FormTitl_DeleteCamera", resourceCulture);
            }
        }
        
        internal static string FormTitle_Unlock {
            get {
                return ResourceManager.GetString("FormTitle_Unlock", resourceCulture);
            }
        }
        
        internal static string FramerateNotSupport {
            get {
                return ResourceManager.GetString("FramerateNotSupport", resourceCulture);
            }
        }
        
        internal static string Fri {
            get {
                return ResourceManager.GetString("Fri", resourceCulture);
            }
        }
        
        internal static string HeaderButtonAbout {
            get {
                return ResourceManager.GetString("HeaderButtonAbout", resourceCulture);
            }
        }
        
        internal static string HeaderButtonAccount {
            get {
                return ResourceManager.GetString("HeaderButtonAccount", resourceCulture);
            }
        }
        
        internal static string HeaderButtonAdd {
            get {
                return ResourceManager.GetString("HeaderButtonAdd", resourceCulture);
            }
        }
        
        internal static string HeaderButtonIntro {
            get {
                return ResourceManager.GetString("HeaderButtonIntro", resourceCulture);
            }
        }
        
        internal static string HeaderButtonLock {
            get {
                return ResourceManager.GetString("HeaderButtonLock", resourceCulture);
            }
        }
        
        internal static string HeaderButtonLogoff {
            get {
                return ResourceManager.GetString("HeaderButtonLogoff", resourceCulture);
            }
        }
        
        internal static string HeaderButtonPTZ {
            get {
                return ResourceManager.GetString("HeaderButtonPTZ", resourceCulture);
            }
        }
        
        internal static string HeaderButtonSettings {
            get {
                return ResourceManager.GetString("HeaderButtonSettings", resourceCulture);
            }
        }
        
        internal static string HeaderButtonViewer {
            get {
                return ResourceManager.GetString("HeaderButtonViewer", resourceCulture);
            }
        }
        
        internal static string HighParameter {
            get {
                return ResourceManager.GetString("HighParameter", resourceCulture);
            }
        }
        
        internal static string ImageCacheofCamera {
            get {
                return ResourceManager.GetString("ImageCacheofCamera", resourceCulture);
            }
        }
        
        internal static string InfoSignUp {
            get {
                return ResourceManager.GetString("InfoSignUp", resourceCulture);
            }
        }
        
        internal static string InputSelneTorPassword {
            get {
                return ResourceManager.GetString("InputSelneTorPassword", resourceCulture);
            }
        }
        
        internal static string InputCameraUsernamePwd {
            get {
                return ResourceManager.GetString("InputCameraUsernamePwd", resourceCulture);
            }
        }
        
        internal static string InputIP {
            get {
                return ResourceManager.GetString("InputIP", resourceCulture);
            }
        }
        
        internal static string InputIpNumerber {
            get {
                return ResourceManager.GetString("InputIpNumerber", resourceCulture);
            }
        }
        
        internal static string InputIPOnly {
            get {
                return ResourceManager.GetString("InputIPOnly", resourceCulture);
            }
        }
        
        internal static string InvalidCreatName {
            get {
                return ResourceManager.GetString("InvalidCreatName", resourceCulture);
            }
        }
        
        internal static string InvalidEmailAddress {
            get {
                return ResourceManager.GetString("InvalidEmailAddress", resourceCulture);
            }
        }
        
        internal static string InvalidNewName {
            get {
                return ResourceManager.GetString("InvalidNewName", resourceCulture);
            }
        }
        
        internal static string IPEndStart {
            get {
                return ResourceManager.GetString("IPEndStart", resourceCulture);
            }
        }
        
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        internal static string Localwarning {
            get {
                return ResourceManager.GetString("Localwarning", resourceCulture);
            }
        }
        
        internal static string Lock_BeforeLock {
            get {
                return ResourceManager.GetString("Lock_BeforeLock", resourceCulture);
            }
        }
        
        internal static string Lock_ToUnlock {
            get {
                return ResourceManager.GetString("Lock_ToUnlock", resourceCulture);
            }
        }
        
        internal static string LoggingOff {
            get {
                return ResourceManager.GetString("LoggingOff", resourceCulture);
            }
        }
        
        internal static string logonnameNull {
            get {
                return ResourceManager.GetString("logonnameNull", resourceCulture);
            }
        }
        
        internal static string logonpasswordNull {
            get {
                return ResourceManager.GetString("logonpasswordNull", resourceCulture);
            }
        }
        
        internal static string LogOnTitle {
            get {
                return ResourceManager.GetString("LogOnTitle", resourceCulture);
            }
        }
        
        internal static string Mainform_DeleteCamera {
            get {
                return ResourceManager.GetString("Mainform_DeleteCamera", resourceCulture);
            }
        }
        
        internal static string Mainform_Preconfig_checking {
            get {
                return ResourceManager.GetString("Mainform_Preconfig_checking", resourceCulture);
            }
        }
        
        internal static string MicrophoneString {
            get {
                return ResourceManager.GetString("MicrophoneString", resourceCulture);
            }
        }
        
        internal static string Mon {
            get {
                return ResourceManager.GetString("Mon", resourceCulture);
            }
        }
        
        internal static string NetworkNotAvailable {
            get {
                return ResourceManager.GetString("NetworkNotAvailable", resourceCulture);
            }
        }
        
        internal static string newpasswordtxt {
            get {
                return ResourceManager.GetString("newpasswordtxt", resourceCulture);
            }
        }
        
        internal static string NewRecording {
            get {
                return ResourceManager.GetString("NewRecording", resourceCulture);
            }
        }
        
        internal static string NoCaptureDevices {
            get {
                return ResourceManager.GetString("NoCaptureDevices", resourceCulture);
            }
        }
        
        internal static string NoearlyRecords {
            get {
                return ResourceManager.GetString("NoearlyRecords", resourceCulture);
            }
        }
        
        internal static string NoRecords {
            get {
                return ResourceManager.GetString("NoRecords", resourceCulture);
            }
        }
        
        internal static string NoSound {
            get {
                return ResourceManager.GetString("NoSound", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string Notenoughspaceforlocalcache {
            get {
                return ResourceManager.GetString("Notenoughspaceforlocalcache", resourceCulture);
            }
        }
        
        internal static string NotEnoughSpaceOnDrive {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnDrive", resourceCulture);
            }
        }
        
        internal static string NotEnoughSpaceOnServer {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnServer", resourceCulture);
            }
        }
        
        internal static string NotFoundFolder {
            get {
                return ResourceManager.GetString("NotFoundFolder", resourceCulture);
            }
        }
        
        internal static string NotFoundMovie {
            get {
                return ResourceManager.GetString("NotFoundMovie", resourceCulture);
            }
        }
        
        internal static string NotFoundPlayer {
            get {
                return ResourceManager.GetString("NotFoundPlayer", resourceCulture);
            }
        }
        
        internal static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        
        internal static string NullForConfirmPassword {
            get {
                return ResourceManager.GetString("NullForConfirmPassword", resourceCulture);
            }
        }
        
        internal static string NullForEmail {
            get {
                return ResourceManager.GetString("NullForEmail", resourceCulture);
            }
        }
        
        internal static string NullForPassword {
            get {
                return ResourceManager.GetString("NullForPassword", resourceCulture);
            }
        }
        
        internal static string NullForSecurePassword {
            get {
                return ResourceManager.GetString("NullForSecurePassword", resourceCulture);
            }
        }
        
        internal static string NullForUserName {
            get {
                return ResourceManager.GetString("NullForUserName", resourceCulture);
            }
        }
        
        internal static string NullNewPassword {
            get {
                return ResourceManager.GetString("NullNewPassword", resourceCulture);
            }
        }
        
        internal static string NullOldPassword {
            get {
                return ResourceManager.GetString("NullOldPassword", resourceCulture);
            }
        }
        
        internal static string Objects {
            get {
                return ResourceManager.GetString("Objects", resourceCulture);
            }
        }
        
        internal static string oldpasswordtxt {
            get {
                return ResourceManager.GetString("oldpasswordtxt", resourceCulture);
            }
        }
        
        internal static string OldPasswordWrong {
            get {
                return ResourceManager.GetString("OldPasswordWrong", resourceCulture);
            }
        }
        
        internal static string OrderMoreLicenses {
            get {
                return ResourceManager.GetString("OrderMoreLicenses", resourceCulture);
            }
        }
        
        internal static string PlaybyMediaPlayer {
            get {
                return ResourceManager.GetString("PlaybyMediaPlayer", resourceCulture);
            }
        }
        
        internal static string Playsound {
            get {
                return ResourceManager.GetString("Playsound", resourceCulture);
            }
        }
        
        internal static string PlayVideo {
            get {
                return ResourceManager.GetString("PlayVideo", resourceCulture);
            }
        }
        
        internal static string PleaseSelect {
            get {
                return ResourceManager.GetString("PleaseSelect", resourceCulture);
            }
        }
        
        internal static string PleaseSelectOneVideo {
            get {
                return ResourceManager.GetString("PleaseSelectOneVideo", resourceCulture);
            }
        }
        
        internal static string PortError {
            get {
                return ResourceManager.GetString("PortError", resourceCulture);
            }
        }
        
        internal static string Progressing {
            get {
                return ResourceManager.GetString("Progressing", resourceCulture);
            }
        }
        
        internal static string PTZ {
            get {
                return ResourceManager.GetString("PTZ", resourceCulture);
            }
        }
        
        internal static string PTZError {
            get {
                return ResourceManager.GetString("PTZError", resourceCulture);
            }
        }
        
        internal static string RecordingDisabled {
            get {
                return ResourceManager.GetString("RecordingDisabled", resourceCulture);
            }
        }
        
        internal static string RefreshAccountInfo {
            get {
                return ResourceManager.GetString("RefreshAccountInfo", resourceCulture);
            }
        }
        
        internal static string RemindSetupIPCamera {
            get {
                return ResourceManager.GetString("RemindSetupIPCamera", resourceCulture);
            }
        }
        
        internal static string RemindUrlerror {
            get {
                return ResourceManager.GetString("RemindUrlerror", resourceCulture);
            }
        }
        
        internal static string ResolutionNotSupport {
            get {
                return ResourceManager.GetString("ResolutionNotSupport", resourceCulture);
            }
        }
        
        internal static string ResponseFailed {
            get {
                return ResourceManager.GetString("ResponseFailed", resourceCulture);
            }
        }
        
        internal static string ResponseStreamFailed {
            get {
                return ResourceManager.GetString("ResponseStreamFailed", resourceCulture);
            }
        }
        
        internal static string Sat {
            get {
                return ResourceManager.GetString("Sat", resourceCulture);
            }
        }
        
        internal static string SaveDirectorySuccess {
            get {
                return ResourceManager.GetString("SaveDirectorySuccess", resourceCulture);
            }
        }
        
        internal static string SaveFileFailed {
            get {
                return ResourceManager.GetString("SaveFileFailed", resourceCulture);
            }
        }
        
        internal static string ScanedNoCamera {
            get {
                return ResourceManager.GetString("ScanedNoCamera", resourceCulture);
            }
        }
        
        internal static string ScanLocalNetwork {
            get {
                return ResourceManager.GetString("ScanLocalNetwork", resourceCulture);
            }
        }
        
        internal static string Scanning {
            get {
                return ResourceManager.GetString("Scanning", resourceCulture);
            }
        }
        
        internal static string ScheduleBtnActive {
            get {
                return ResourceManager.GetString("ScheduleBtnActive", resourceCulture);
            }
        }
        
        internal static string ScheduleBtnInActive {
            get {
                return ResourceManager.GetString("ScheduleBtnInActive", resourceCulture);
            }
        }
        
        internal static string ScheduleEvent_AlertEnable {
            get {
                return ResourceManager.GetString("ScheduleEvent_AlertEnable", resourceCulture);
            }
        }
        
        internal static string ScheduleEvent_FtpEnable {
            get {
                return ResourceManager.GetString("ScheduleEvent_FtpEnable", resourceCulture);
            }
        }
        
        internal static string ScheduleEvent_RecordEnable {
            get {
                return ResourceManager.GetString("ScheduleEvent_RecordEnable", resourceCulture);
            }
        }
        
        internal static string ScheduleEvent_RecordUpload {
            get {
                return ResourceManager.GetString("ScheduleEvent_RecordUpload", resourceCulture);
            }
        }
        
        internal static string ScheduleEvent_SaveLocalEnable {
            get {
                return ResourceManager.GetString("ScheduleEvent_SaveLocalEnable", resourceCulture);
            }
        }
        
        internal static string ScheduleEvent_TimeslapeEnable {
            get {
                return ResourceManager.GetString("ScheduleEvent_TimeslapeEnable", resourceCulture);
            }
        }
        
        internal static string Screenrecord {
            get {
                return ResourceManager.GetString("Screenrecord", resourceCulture);
            }
        }
        
        internal static string SearchingURL {
            get {
                return ResourceManager.GetString("SearchingURL", resourceCulture);
            }
        }
        
        internal static string Searchnofound {
            get {
                return ResourceManager.GetString("Searchnofound", resourceCulture);
            }
        }
        
        internal static string Searchnote {
            get {
                return ResourceManager.GetString("Searchnote", resourceCulture);
            }
        }
        
        internal static string SearchURLend {
            get {
                return ResourceManager.GetString("SearchURLend", resourceCulture);
            }
        }
        
        internal static string SecurePasswordError {
            get {
                return ResourceManager.GetString("SecurePasswordError", resourceCulture);
            }
        }
        
        internal static string SelectAdaptor {
            get {
                return ResourceManager.GetString("SelectAdaptor", resourceCulture);
            }
        }
        
        internal static string SelectADifferentCamera {
            get {
                return ResourceManager.GetString("SelectADifferentCamera", resourceCulture);
            }
        }
        
        internal static string SelectaManufacture {
            get {
                return ResourceManager.GetString("SelectaManufacture", resourceCulture);
            }
        }
        
        internal static string SelectaSchedule {
            get {
                return ResourceManager.GetString("SelectaSchedule", resourceCulture);
            }
        }
        
        internal static string SelectCommand {
            get {
                return ResourceManager.GetString("SelectCommand", resourceCulture);
            }
        }
        
        internal static string SelectFramerate {
            get {
                return ResourceManager.GetString("SelectFramerate", resourceCulture);
            }
        }
        
        internal static string SelectLocalDrive {
            get {
                return ResourceManager.GetString("SelectLocalDrive", resourceCulture);
            }
        }
        
        internal static string SelectOneCamera {
            get {
                return ResourceManager.GetString("SelectOneCamera", resourceCulture);
            }
        }
        
        internal static string SelectResolution {
            get {
                return ResourceManager.GetString("SelectResolution", resourceCulture);
            }
        }
        
        internal static string SendEmailSuccessful {
            get {
                return ResourceManager.GetString("SendEmailSuccessful", resourceCulture);
            }
        }
        
        internal static string ServiceIntroduction {
            get {
                return ResourceManager.GetString("ServiceIntroduction", resourceCulture);
            }
        }
        
        internal static string SetEncryptPasswordSuccess {
            get {
                return ResourceManager.GetString("SetEncryptPasswordSuccess", resourceCulture);
            }
        }
        
        internal static string SetLockPasswordSuccess {
            get {
                return ResourceManager.GetString("SetLockPasswordSuccess", resourceCulture);
            }
        }
        
        internal static string SetPasswordSuccess {
            get {
                return ResourceManager.GetString("SetPasswordSuccess", resourceCulture);
            }
        }
        
        internal static string Settings_bundledcam_confirm {
            get {
                return ResourceManager.GetString("Settings_bundledcam_confirm", resourceCulture);
            }
        }
        
        internal static string Settings_bundledcam_exceededlicense {
            get {
                return ResourceManager.GetString("Settings_bundledcam_exceededlicense", resourceCulture);
            }
        }
        
        internal static string Settings_bundledcam_nobundledorder {
            get {
                return ResourceManager.GetString("Settings_bundledcam_nobundledorder", resourceCulture);
            }
        }
        
        internal static string Settings_bundledcam_reconfigure {
            get {
                return ResourceManager.GetString("Settings_bundledcam_reconfigure", resourceCulture);
            }
        }
        
        internal static string Settings_copyright {
            get {
                return ResourceManager.GetString("Settings_copyright", resourceCulture);
            }
        }
        
        internal static string Settings_NVRProprietaryPC {
            get {
                return ResourceManager.GetString("Settings_NVRProprietaryPC", resourceCulture);
            }
        }
        
        internal static string Settings_RebootComputer {
            get {
                return ResourceManager.GetString("Settings_RebootComputer", resourceCulture);
            }
        }
        
        internal static string SignupTitle {
            get {
                return ResourceManager.GetString("SignupTitle", resourceCulture);
            }
        }
        
        internal static string Stopsound {
            get {
                return ResourceManager.GetString("Stopsound", resourceCulture);
            }
        }
        
        internal static string Sun {
            get {
                return ResourceManager.GetString("Sun", resourceCulture);
            }
        }
        
        internal static string SureClearAllImages {
            get {
                return ResourceManager.GetString("SureClearAllImages", resourceCulture);
            }
        }
        
        internal static string SureClearAllVideos {
            get {
                return ResourceManager.GetString("SureClearAllVideos", resourceCulture);
            }
        }
        
        internal static string Sys_dialog_confirm {
            get {
                return ResourceManager.GetString("Sys_dialog_confirm", resourceCulture);
            }
        }
        
        internal static string Sys_Information {
            get {
                return ResourceManager.GetString("Sys_Information", resourceCulture);
            }
        }
        
        internal static string Sys_Product_Shortname {
            get {
                return ResourceManager.GetString("Sys_Product_Shortname", resourceCulture);
            }
        }
        
        internal static string Sys_Warning {
            get {
                return ResourceManager.GetString("Sys_Warning", resourceCulture);
            }
        }
        
        internal static string Thu {
            get {
                return ResourceManager.GetString("Thu", resourceCulture);
            }
        }
        
        internal static string TipViewer {
            get {
                return ResourceManager.GetString("TipViewer", resourceCulture);
            }
        }
        
        internal static string TiteOrderLicenses {
            get {
                return ResourceManager.GetString("TiteOrderLicenses", resourceCulture);
            }
        }
        
        internal static string Tolock {
            get {
                return ResourceManager.GetString("Tolock", resourceCulture);
            }
        }
        
        internal static string TooltipCloudViewer {
            get {
                return ResourceManager.GetString("TooltipCloudViewer", resourceCulture);
            }
        }
        
        internal static string ToolTipConnect {
            get {
                return ResourceManager.GetString("ToolTipConnect", resourceCulture);
            }
        }
        
        internal static string TooltipDisableRecording {
            get {
                return ResourceManager.GetString("TooltipDisableRecording", resourceCulture);
            }
        }
        
        internal static string ToolTipDisconnect {
            get {
                return ResourceManager.GetString("ToolTipDisconnect", resourceCulture);
            }
        }
        
        internal static string TooltipEdit {
            get {
                return ResourceManager.GetString("TooltipEdit", resourceCulture);
            }
        }
        
        internal static string TooltipEnableRecording {
            get {
                return ResourceManager.GetString("TooltipEnableRecording", resourceCulture);
            }
        }
        
        internal static string TooltipHistory {
            get {
                return ResourceManager.GetString("TooltipHistory", resourceCulture);
            }
        }
        
        internal static string TooltipIsRecoring {
            get {
                return ResourceManager.GetString("TooltipIsRecoring", resourceCulture);
            }
        }
        
        internal static string TooltipPublishCamera {
            get {
                return ResourceManager.GetString("TooltipPublishCamera", resourceCulture);
            }
        }
        
        internal static string TooltipRemove {
            get {
                return ResourceManager.GetString("TooltipRemove", resourceCulture);
            }
        }
        
        internal static string TooltipTakephoto {
            get {
                return ResourceManager.GetString("TooltipTakephoto", resourceCulture);
            }
        }
        
        internal static string totalCameraLincense {
            get {
                return ResourceManager.GetString("totalCameraLincense", resourceCulture);
            }
        }
        
        internal static string Tue {
            get {
                return ResourceManager.GetString("Tue", resourceCulture);
            }
        }
        
        internal static string Unauthorized {
            get {
                return ResourceManager.GetString("Unauthorized", resourceCulture);
            }
        }
        
        internal static string UnknowError {
            get {
                return ResourceManager.GetString("UnknowError", resourceCulture);
            }
        }
        
        internal static string UnlockDescription {
            get {
                return ResourceManager.GetString("UnlockDescription", resourceCulture);
            }
        }
        
        internal static string UpdateSuccessful {
            get {
                return ResourceManager.GetString("UpdateSuccessful", resourceCulture);
            }
        }
        
        internal static string UpgradeYourAccount {
            get {
                return ResourceManager.GetString("UpgradeYourAccount", resourceCulture);
            }
        }
        
        internal static string UsedLincense {
            get {
                return ResourceManager.GetString("UsedLincense", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_EnterName {
            get {
                return ResourceManager.GetString("Validate_Camera_EnterName", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_ExistInCache {
            get {
                return ResourceManager.GetString("Validate_Camera_ExistInCache", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_ExistOnCloud {
            get {
                return ResourceManager.GetString("Validate_Camera_ExistOnCloud", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_NameInUse {
            get {
                return ResourceManager.GetString("Validate_Camera_NameInUse", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_Overwrite {
            get {
                return ResourceManager.GetString("Validate_Camera_Overwrite", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_PTZIPOnly {
            get {
                return ResourceManager.GetString("Validate_Camera_PTZIPOnly", resourceCulture);
            }
        }
        
        internal static string Validate_Camera_SelectOneDay {
            get {
                return ResourceManager.GetString("Validate_Camera_SelectOneDay", resourceCulture);
            }
        }
        
        internal static string Validate_MediaDirectory {
            get {
                return ResourceManager.GetString("Validate_MediaDirectory", resourceCulture);
            }
        }
        
        internal static string Validate_SelectCamera {
            get {
                return ResourceManager.GetString("Validate_SelectCamera", resourceCulture);
            }
        }
        
        internal static string VideoCacheofCamera {
            get {
                return ResourceManager.GetString("VideoCacheofCamera", resourceCulture);
            }
        }
        
        internal static string ViewApps {
            get {
                return ResourceManager.GetString("ViewApps", resourceCulture);
            }
        }
        
        internal static string ViewerSelneTor {
            get {
                return ResourceManager.GetString("ViewerSelneTor", resourceCulture);
            }
        }
        
        internal static string ViewImage {
            get {
                return ResourceManager.GetString("ViewImage", resourceCulture);
            }
        }
        
        internal static string ViewLocally {
            get {
                return ResourceManager.GetString("ViewLocally", resourceCulture);
            }
        }
        
        internal static string WaitingLaunching {
            get {
                return ResourceManager.GetString("WaitingLaunching", resourceCulture);
            }
        }
        
        internal static string Wed {
            get {
                return ResourceManager.GetString("Wed", resourceCulture);
            }
        }
        
        internal static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        internal static string WhatsSecurePassword {
            get {
                return ResourceManager.GetString("WhatsSecurePassword", resourceCulture);
            }
        }
        
        internal static string YouTubeAddSettings {
            get {
                return ResourceManager.GetString("YouTubeAddSettings", resourceCulture);
            }
        }
        
        internal static string YouTubeMovieAdded {
            get {
                return ResourceManager.GetString("YouTubeMovieAdded", resourceCulture);
            }
        }
        
        internal static string YouTubeMovieExistInQueue {
            get {
                return ResourceManager.GetString("YouTubeMovieExistInQueue", resourceCulture);
            }
        }
        
        internal static string YouTubeQueueFull {
            get {
                return ResourceManager.GetString("YouTubeQueueFull", resourceCulture);
            }
        }
        
        internal static string YouTubUploadedAlready {
            get {
                return ResourceManager.GetString("YouTubUploadedAlready", resourceCulture);
            }
        }
        
        internal static string YouTubUploadedAlreadyNotificationsSent {
            get {
                return ResourceManager.GetString("YouTubUploadedAlreadyNotificationsSent", resourceCulture);
            }
        }
    }
}
