/*
 * Shared, static state for the main form and three of its helpers. The shared state covers drawing
 * colors and fonts, and timestamps that record when periodic jobs last ran. The settings menu
 * handler restores and shows the form, then opens a modal settings dialog. deletefile prunes video
 * and dump files in the application's data folder. PromptUserToRateApp shows the Windows Store
 * rate-and-review dialog, owned by this window, and falls back to opening the store review page.
 */
using AForge.Vision.Motion;
using TALRORO.APILibrary;
using TALRORO.APILibrary.Helper;
using TALRORO.APILibrary.Model;
using TALRORO.Common;
using TALRORO.Common.ONVIF;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using NativeWebRTC;
using NativeWebRTC.Types;
using ONVIF;
using SecCamSystem.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Controls;
using System.Windows.Forms;
using Windows.Services.Store;
using Windows.Storage;
using Windows.System.Threading;
using System.Security.Cryptography;
using static SecCamSystem.MainForm;
using Action = System.Action;
using Guid = System.Guid;
using Image = System.Drawing.Image;
using Timer = System.Timers.Timer;
using Random = System.Random;
using Graphics = System.Drawing.Graphics;

namespace SecCamSystem
{
    public partial class MainForm
    {
        public static int BUFFERSECONDS = 5;

        public static Color BackgroundColor = Color.FromArgb(64, 64, 64);
        public static Color BorderDefaultColor = Color.Black;
        public static Color BorderHighlightColor = Color.FromArgb(0, 255, 0);
        public static Color VolumeLevelColor = Color.FromArgb(041, 176, 211);
        public static Color ActivityColor = Color.Red;

        private static string _ipv4Address = "";
        //monitor system lock
        public static bool IsLockedScreenBySystem = false;
        public static string NL = System.Environment.NewLine;

        public static Font Drawfont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular, GraphicsUnit.Pixel);
        public static Font DrawfontBig = new Font(FontFamily.GenericSansSerif, 25, FontStyle.Regular, GraphicsUnit.Pixel);
        public static Brush OverlayBrush = new SolidBrush(Color.White);
        /// <summary>
        /// Timestamps starting at DateTime.Now count from type initialization; those starting at
        /// DateTime.MinValue look as old as possible to any elapsed-time check.
        /// </summary>
        private static DateTime lastStartFTPServiceTime = DateTime.Now;
        private static DateTime lastLogAccountErrorTime = DateTime.Now;
        private static DateTime lastResetSleepTime = DateTime.MinValue;
        private static DateTime lastClearCacheTime = DateTime.MinValue;
        private static DateTime lastFreshAccountTime = DateTime.MinValue;
        private static DateTime lastchecksleepTime = DateTime.MinValue;
        private static DateTime lastFreshTime = DateTime.MinValue;
        private static DateTime lastGCCollectTime = DateTime.MinValue;
        public static DateTime MonitorturnoffTime = DateTime.MinValue;
        private static DateTime lastFreshlicenseTime = DateTime.MinValue;
        private static DateTime lastcheckregistercameraID = DateTime.Now;
        private static DateTime lastcheckcomments = DateTime.MinValue;
        public static DateTime lastcheckmemory = DateTime.Now;

        private static string _browser = string.Empty;
        private static readonly Random Random = new Random();

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The form is restored and shown first, so the modal dialog opens over a visible owner
            // window.
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            this.Show();
            ControllerSettings form = new ControllerSettings(this, 0);
            form.ShowDialog(this);
        }

        private void deletefile()
        {
            try
            {
                string assemName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
                // The folder is CommonApplicationData\WellaNo\ followed by the entry assembly's
                // name.
                string currPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + assemName + "\\";
                DirectoryInfo root = new DirectoryInfo(currPath);
                foreach (FileInfo f in root.GetFiles())
                {   
                    string Ext = Path.GetExtension(f.FullName);
                    // An .mp4 file qualifies at any age, but a .dmp file qualifies only if its
                    // last write is no later than lastsendemail.
                    if (string.Equals(Ext, ".mp4", StringComparison.OrdinalIgnoreCase) || (string.Equals(Ext, ".dmp", StringComparison.OrdinalIgnoreCase) && f.LastWriteTime <= lastsendemail))
                    {
                        if (".mp4" == Ext)
                            f.Delete();
                        else if (!f.Name.Contains("Sent"))
                        {//delete sent first , and then rename not send
                            string newdumpname = "Sent" + f.Name;
                            CreatFileFolder(currPath + newdumpname);
                            File.Copy(f.FullName, currPath + "\\" + newdumpname, true);   
                                f.Delete();                        
                        }
                    }
                }
                FileInfo[] rFile = root.GetFiles("Sent*");
                if (rFile.Length > 1)
                {
                    // Keeps only rFile[0]: with three Sent files, the loop deletes index 2 and
                    // then index 1 and stops before 0.
                    for (int i = rFile.Length - 1; i > 0; i--)
                    {
                        rFile[i].Delete();
                    }
                }
             
            } catch (Exception ex)
            {
            }
        }

        public void PromptUserToRateApp()
        {
            try
            {
                // StoreContext needs an owner window in a desktop process; the cast to
                // IInitializeWithWindow passes this process's main window handle.
                var context = StoreContext.GetDefault();
                // If your app is a Desktop app or a UWP app, you need to initialize the dialog with the HWND:
                ((IInitializeWithWindow)(object)context).Initialize(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);

                // The try block covers only the setup; failures inside the awaited request are
                // handled within the lambda.
                mUISync.Execute(new Action(async () =>
                {
                    StoreRateAndReviewResult result;
                    try
                    {
                        result = await context.RequestRateAndReviewAppAsync();
                    }
                    catch (Exception)
                    {
                        // If the store request throws, the review page is opened through its URI
                        // instead, and the result switch is skipped.
                        Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://review/?ProductId=YOUR_PRODUCT_ID"));
                        return;
                    }

                    switch (result.Status)
                    {
                        // Only a successful request with WasUpdated set reports back through
                        // APIUtil, passing the product version; cancel and network error do
                        // nothing.
                        case StoreRateAndReviewStatus.Succeeded:
                            if (result.WasUpdated)
                            {
                                APIUtil.Instance.APIDoneStoreComments(Application.ProductVersion, (DoneStoreComments) =>
                                {
                                    bool bComments = DoneStoreComments.Result;
                                });
                            }
                            break;
                        case StoreRateAndReviewStatus.CanceledByUser:
                            break;
                        case StoreRateAndReviewStatus.NetworkError:
                            break;
                    }
                }));
            }
            catch (Exception ex)
            {
                // Fallback if the store context setup throws before the dialog is queued.
                Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://review/?ProductId=YOUR_PRODUCT_ID"));
            }
        }
        // In interop
        [System.Runtime.InteropServices.ComImport]
        [System.Runtime.InteropServices.Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            /// <summary>
            /// COM interface with the fixed IID shown above; it hands a window handle to a WinRT
            /// object that shows UI.
            /// </summary>
            void Initialize(IntPtr hwnd);
        }
    }
}
