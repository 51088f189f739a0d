// Stand-in for AForge.Video.DirectShow (not served on NuGet; webcams are devices): the list of
// capture devices. It lists one stand-in webcam, which VideoCaptureDevice opens.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        /// <summary>DirectShow's category of video capture sources.</summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        internal FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; private set; }

        public string MonikerString { get; private set; }
    }

    /// <summary>The devices of one category: the stand-in webcam for VideoInputDevice, none for others.</summary>
    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        internal static readonly FilterInfo StandInWebcam = new FilterInfo("Stand-in Webcam", @"@device:pnp:\\?\stand-in#webcam#0");

        public FilterInfoCollection(Guid category)
            : base(category == FilterCategory.VideoInputDevice ? new List<FilterInfo> { StandInWebcam } : new List<FilterInfo>())
        {
        }
    }
}
