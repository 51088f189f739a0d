using System;
using System.Xml.Serialization;

namespace SecCamSystem
{
    /// <summary>
    /// The root of objects.xml: every camera and microphone of the account, read and written with
    /// XmlSerializer.
    /// </summary>
    [Serializable]
    [XmlRoot("objects")]
    public class objects
    {
        [XmlArrayItem("camera")]
        public objectsCamera[] cameras = new objectsCamera[0];

        [XmlArrayItem("microphone")]
        public objectsMicrophone[] microphones = new objectsMicrophone[0];
    }

    /// <summary>One camera: its place on the panel, its source and how it detects and records.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCamera
    {
        public int id;
        public string name = "";
        public int x;
        public int y;
        public int width;
        public int height;
        public int ptz = -1;

        // Frame processing
        public bool rotate90;
        public bool flipx;
        public bool flipy;
        public bool supportTCP;
        public bool HWAccelDecode;

        /// <summary>Time stamp format: 0 the current culture, 7 none, other values use format.</summary>
        public int dateformatindex;
        public string format = "yyyy-MM-dd HH:mm:ss";
        public string watermark = "";

        // Screen capture (with an optional webcam picture in picture)
        public bool screen;
        public bool issecurescreen;
        public int webcapture;
        public int sharp;
        public double webcampointx;
        public double webcampointy;
        public double webcamwidth;
        public double webcamheight;
        public double swidth;
        public double sheight;
        public string microphonename = "";
        public string speakername = "";
        public bool defaultMic;
        public bool defaultSpeaker;

        /// <summary>Left out of the diagnostic screen recording.</summary>
        public bool ExcludeRecording;

        // Publishing
        public bool registe;
        public bool enablelive;
        public string url;
        public string key;

        [XmlIgnore]
        public bool disableliveField;

        public bool disablelive
        {
            get { return disableliveField; }
            set { disableliveField = value; }
        }

        public objectsCameraSettings settings = new objectsCameraSettings();
        public objectsCameraDetector detector = new objectsCameraDetector();
        public objectsCameraRecorder recorder = new objectsCameraRecorder();

        /// <summary>The recorder that keeps a local copy of RTSP cameras; its files are not uploaded.</summary>
        public objectsCameraRecorder localRecorder = new objectsCameraRecorder();
        public objectsCameraSchedule schedule = new objectsCameraSchedule();
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraSettings
    {
        /// <summary>3 a webcam, 4 a screen, otherwise the EnumVideoSourceType of a network camera.</summary>
        public int sourceindex;

        /// <summary>Stream URL, webcam moniker or screen index.</summary>
        public string videosourcestring = "";
        public string login = "";
        public string password = "";
        public string useragent = "";
        public string IP = "";
        public int IPPort;
        public string MacAddress = "";
        public string ManufactureName = "";
        public string ManufactureVersion = "";
        public string LocalCameraName = "";
        public string LocalCameraAudio = "";
        public string ptzchannel = "0";

        public int width;
        public int height;
        public int framerate;
        public int webframe;
        public int webframeratenum;
        public int debugbitrate;

        public bool IsStopCamera;
        public bool IsOpenRecord = true;
        public bool IsSupportLocalRecording;
        public bool IsEnableRTSPLocalRecord;
        public bool IsNeedCreatFtpFolder;
        public bool VSSFingerPrint;

        // Audio: the paired microphone (micpair, -1 for none) and the screen recorder's devices.
        public int micpair = -1;
        public int audionum = -1;
        public bool RecordAudio;
        public bool Recordmicphone;
        public bool Recordspeaker;
        public bool EnableRecordmicphone;
        public bool EnableRecordspeaker;

        // Webcam shown over a screen source
        public bool isopenwebcam;
        public bool isrecordwebcam;
        public string webcamvideosource = "";

        public objectsCameraSettingsYoutube youtube = new objectsCameraSettingsYoutube();
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraSettingsYoutube
    {
        public bool autoupload;
        public bool @public;
        public string tags = "";
        public string category = "";
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraDetector
    {
        public bool enabled;
        public bool Motion = true;
        public bool Audio;
        public bool isconnected;

        /// <summary>Sensitivity from 0 to 100; higher reacts to smaller changes.</summary>
        public int minsensitivity = 50;
        public int audiominsensitivity = 50;

        /// <summary>Image mode: take snapshots every recorder.frequency ms instead of clips.</summary>
        public bool recordmode;
        public bool recordondetect = true;
        public bool recordwithoutmotion;

        /// <summary>Milliseconds between motion checks in image mode.</summary>
        public int frequency;
        public int bitrate;

        public bool uploadfile = true;
        public bool stopupload;

        /// <summary>Seconds between uploads; above 60 clips are merged.</summary>
        public int uploadfrequency;
        public DateTime lastUploadTime;
        public DateTime LastMotionDetectedTime;
        public DateTime LastAudioMotiontime;

        public int num1;
        public int num2;
        public int videototalcount;

        [XmlIgnore]
        public int imagewidthField;

        [XmlIgnore]
        public int imageheightField;

        public int imagewidth
        {
            get { return imagewidthField; }
            set { imagewidthField = value; }
        }

        public int imageheight
        {
            get { return imageheightField; }
            set { imageheightField = value; }
        }

        /// <summary>Zones in percent of the frame; empty means the whole frame.</summary>
        [XmlArrayItem("zone")]
        public objectsCameraDetectorZone[] motionzones = new objectsCameraDetectorZone[0];
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraDetectorZone
    {
        public double left;
        public double top;
        public double width;
        public double height;
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraRecorder
    {
        public int framerate = 5;

        /// <summary>Seconds of one clip.</summary>
        public int MaxRecordtime = 60;
        public int recordWidth;
        public int recordHeight;

        /// <summary>Size preset used when recordWidth or recordHeight is 0.</summary>
        public int profile;
        public bool isrecordaudio;

        /// <summary>Milliseconds between snapshots in image mode.</summary>
        public int frequency = 5000;
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraSchedule
    {
        public bool active;

        [XmlArrayItem("entry")]
        public objectsCameraScheduleEntry[] entries = new objectsCameraScheduleEntry[0];
    }

    /// <summary>
    /// One schedule entry: daysofweek lists day numbers (0 Sunday to 6 Saturday) separated by
    /// commas, start and stop are "HH:mm". A stop at or before start runs past midnight into the
    /// next day. EventContent names what the entry switches on (ScheduleEvent_* resources).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsCameraScheduleEntry
    {
        public bool active = true;
        public string daysofweek = "0,1,2,3,4,5,6";
        public string start = "00:00";
        public string stop = "00:00";
        public string EventContent = "";
    }

    /// <summary>A microphone paired with a camera (settings.micpair).</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsMicrophone
    {
        public int id;
        public string name = "";
        public objectsMicrophoneSettings settings = new objectsMicrophoneSettings();
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class objectsMicrophoneSettings
    {
        /// <summary>0 a local capture device named by sourcename, 4 the camera's own audio (sourcename is its id).</summary>
        public int typeindex;
        public string sourcename = "";
        public int samples = 8000;
        public int channels = 1;
        public string vlcargs = "";
        public bool needsupdate;
    }
}
