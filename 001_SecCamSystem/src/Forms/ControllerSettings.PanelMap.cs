/*
 * Runs screen recording on a worker thread and keeps each settings tab's button, panels, default
 * button and load flags together.
 */
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using AForge.Video;
using AForge.Video.FFMPEG;
using System.Threading;
using System.Windows.Forms;
using TALRORO.Common;
using TALRORO.Common.Util;
using System.Management;
using System.ServiceProcess;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem.Forms
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class ControllerSettings : FormBase
    {
        void StartScreenRecordingThread(object o)
        {
            // A thread's name can be set only once, and pool threads get reused, so a thread that
            // already has a name keeps it.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "Recording Screen Thread ";
            Screenrecording();
        }
        private class ButtonPanelMap
        {
            public ControlTabLabel TabButton;
            public Panel ControlPanel;
            public Panel ButtonsPanel;
            public Button DefaultButton;
            public bool ClickDefaultBtn;
            public bool Loaded;
        }
    }
}
