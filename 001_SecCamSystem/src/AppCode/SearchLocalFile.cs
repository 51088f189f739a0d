/*
 * Builds playback data from a camera's local recording folder, which holds one folder per day
 * named yyyy-MM-dd with hour subfolders named HH or HH-mm-ss, plus a thumbs tree that mirrors the
 * recordings; folders whose names contain grabs or thumbs are never treated as days. SearchFile
 * resets the shared static timeLineList and hands each day folder to a day, hour or minute
 * builder. Those builders append to that same list and return it, so they rely on SearchFile
 * having created it first. GetTotalTimeLine and timeLinesRemove merge video and image timelines,
 * and LocalFilePlayList and GetTotalPlayList build file lists for playback. GetThumbnail streams
 * base64 JPEG thumbnails to a viewer through the WebRTC server and ends with an isend True
 * message. SearchHistoryFile finds the latest recording at or before a requested time and reports
 * that time to the remote viewer.
 */
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using static TALRORO.Common.WebRTC.SignalRConnHub;

namespace SecCamSystem.AppCode
{
    public class SearchLocalFile
    {
        /// <summary>
        /// Result list shared by every timeline builder in this class; SearchFile replaces it with
        /// a new list at the start of each search, and the builders add to it in place.
        /// </summary>
        private static List<TimeLine> timeLineList;
        /// <summary>
        /// Number of thumbnails sent by the current getThumbnailList call, compared against
        /// ReturnSets; each call resets it, so the limit counts per folder, not per request.
        /// </summary>
        private static int sendThumbnailCount;

        /// <summary>
        /// Returns the timeline for one camera folder between starttime and endtime, at the
        /// granularity chosen by unit. Day units list every day folder, 60mins lists hour marks,
        /// and any other unit, 1min included, gives minute-level spans.
        /// </summary>
        public static List<TimeLine> SearchFile(string path, string starttime, string endtime, string unit, string clientToken)
        {
            try
            {
                // A new list on every call, so results from an earlier search never carry over.
                timeLineList = new List<TimeLine>();
                // A missing folder yields an empty list rather than an error.
                if (!Directory.Exists(path))
                {
                    return timeLineList;
                }
                // Both bounds are compared in local time against file and folder times; the
                // builders convert their output back to UTC.
                DateTime begin = StringUtil.StrToDate(starttime).ToLocalTime();
                DateTime end = StringUtil.StrToDate(endtime).ToLocalTime();
                var directory = new DirectoryInfo(path);
                DirectoryInfo[] subDirects = directory.GetDirectories();

                // Any unit other than 60mins leaves minutes at 1, so unknown units fall through to
                // the minute builder unless they are alldays or 1day.
                int minutes = 1;
                if (unit == "60mins")
                {
                    minutes = 60;
                }
                else if (unit == "1min")
                {
                    minutes = 1;
                }

                // An exception in any one day folder is logged and ends the whole scan, returning
                // what was collected up to that folder.
                foreach (DirectoryInfo item in subDirects)
                {
                    try
                    {
                        // Matched by substring, so any folder whose name merely contains grabs or
                        // thumbs is also skipped.
                        if (item.Name.Contains("grabs") || item.Name.Contains("thumbs"))
                        {
                            continue;
                        }

                        // Day mode adds one entry for every day folder regardless of begin and
                        // end; the range is not applied here.
                        if (unit == "alldays" || unit == "1day")
                        {
                            //日期
                            timeLineList = GetDayTimeLine(item);
                        }
                        else if (minutes == 60)
                        {
                            //小时
                            if (item.Name == begin.ToString("yyyy-MM-dd") || item.Name == end.ToString("yyyy-MM-dd"))
                            {
                                // Only the folders of the begin date and the end date are read in
                                // hour mode, so for a range spanning Dec 1 to Dec 3 the Dec 2
                                // folder is not scanned.
                                timeLineList = GetHourTimeLine(item, begin, end);
                            }
                        }
                        else
                        {
                            //分钟
                            timeLineList = GetMinuteTimeLine(item, begin, end);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex.Message);
                        return timeLineList;
                    }
                }
                // The builders return the shared list itself, so the assignments above keep
                // pointing at the same object.
                return timeLineList;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return timeLineList;
            }
        }

        //日期
        public static List<TimeLine> GetDayTimeLine(DirectoryInfo di)
        {
            // Adds a single zero-length entry at midnight of the folder's date, converted to UTC.
            // A folder name that is not yyyy-MM-dd throws, which stops SearchFile's scan.
            TimeLine timeline = new TimeLine();
            DateTime dt = DateTime.ParseExact(di.Name, "yyyy-MM-dd", CultureInfo.CurrentCulture);
            DateTime dt1 = DateTime.ParseExact(di.Name, "yyyy-MM-dd", CultureInfo.CurrentCulture);
            timeline.startTime = dt.ToUniversalTime();
            timeline.endTime = dt1.ToUniversalTime();
            timeLineList.Add(timeline);
            return timeLineList;
        }

        /// <summary>
        /// Builds hour marks for one day folder: zero-length entries at the first file of each
        /// clock hour from files directly in the folder, then one entry per hour subfolder inside
        /// the range. Appends to the shared list.
        /// </summary>
        public static List<TimeLine> GetHourTimeLine(DirectoryInfo di, DateTime start, DateTime end)
        {
            TimeLine timeline = new TimeLine();
            // Files whose names contain _no are excluded, and files are visited in order of last
            // write time.
            foreach (FileInfo fil in di.GetFiles().Where(f => !f.Name.Contains("_no")).OrderBy(fi => fi.LastWriteTime).ToList())
            {

                DateTime dt = VideoFileStartTime.GetVideoFileStartTime(fil.Name);
                // A file overlaps the range when it was last written at or after start and began
                // at or before end.
                if (fil.LastWriteTime >= start && dt <= end)
                {
                    // A file that began before start moves the pending entry to start itself,
                    // without adding it to the list.
                    if (dt < start)
                    {
                        timeline.startTime = start.ToUniversalTime();
                        timeline.endTime = start.ToUniversalTime();
                    }
                    else if (morthan1Hour(timeline.startTime.ToLocalTime(), dt))
                    {
                        // A new entry's start is DateTime.MinValue, far earlier than any file, so
                        // the first file in a new hour opens an entry without pushing an empty
                        // one.
                        if (timeline.startTime != DateTime.MinValue)
                        {
                            timeLineList.Add(timeline);
                            timeline = new TimeLine();
                        }

                        // Start and end are set equal, marking the hour rather than a span.
                        timeline.startTime = dt.ToUniversalTime();
                        timeline.endTime = dt.ToUniversalTime();
                    }
                }
            }


            var dirs = di.GetDirectories();
            // The pending entry from the loop above is added only when the day folder has no hour
            // subfolders; otherwise only the subfolder entries below are added.
            if (dirs.Length == 0 && timeline.startTime != DateTime.MinValue)
            {
                if (timeline.endTime != DateTime.MinValue)
                {
                    timeline.endTime = timeline.startTime;
                }
                timeLineList.Add(timeline);
            }
            // Each hour folder name is joined to the day name, for example 2018-12-26 plus 20
            // gives 2018-12-26 20, or with 20-15-00 gives 2018-12-26 20-15-00.
            foreach (DirectoryInfo dir in dirs)
            {
                //2018-12-26 20
                string str = di.Name + " " + dir.Name;
                DateTime dt1 = DateTime.MinValue;
                // A dash means the folder carries minutes and seconds as well as the hour.
                if (dir.Name.Contains("-"))
                {
                    dt1 = DateTime.ParseExact(str, "yyyy-MM-dd HH-mm-ss", CultureInfo.CurrentCulture);
                }
                else
                { 
                    dt1 = DateTime.ParseExact(str, "yyyy-MM-dd HH", CultureInfo.CurrentCulture);
                }

                // The folder time is its start, so with start at 20:30 a folder named 20 (20:00)
                // is left out.
                if (dt1 >= start && dt1 <= end)
                {
                    TimeLine timeline1 = new TimeLine();
                    timeline1.startTime = dt1.ToUniversalTime();
                    timeline1.endTime = dt1.ToUniversalTime();
                    timeLineList.Add(timeline1);
                }
            }

            return timeLineList;
        }

        /// <summary>
        /// Returns true when the two times fall in different clock hours with the second later,
        /// ignoring minutes; 10:59 and 11:00 give true, 10:00 and 10:59 give false.
        /// </summary>
        private static bool morthan1Hour(DateTime startTime, DateTime endTime)
        {
            // Formatting to yyyy-MM-dd HH and parsing back drops minutes and seconds.
            DateTime s = DateTime.ParseExact(startTime.ToString("yyyy-MM-dd HH"), "yyyy-MM-dd HH", CultureInfo.CurrentCulture);
            DateTime e = DateTime.ParseExact(endTime.ToString("yyyy-MM-dd HH"), "yyyy-MM-dd HH", CultureInfo.CurrentCulture);
            if ((e - s).TotalHours >= 1)
            {
                return true;
            }
            return false;
        }

        //分钟时间轴
        public static List<TimeLine> GetMinuteTimeLine(DirectoryInfo di, DateTime start, DateTime end)
        {
            // Builds minute-level spans for one day folder. Folders other than the start date or
            // end date add nothing and return the shared list unchanged.
            if (di.Name != start.ToString("yyyy-MM-dd") && di.Name != end.ToString("yyyy-MM-dd"))
            {
                return timeLineList;
            }

            // Files directly in the day folder each give one span, clipped to the requested range.
            foreach (FileInfo fil in di.GetFiles().Where(f => !f.Name.Contains("_no")).OrderBy(fi => fi.LastWriteTime).ToList())
            {
                DateTime fileStartTime = VideoFileStartTime.GetVideoFileStartTime(fil.Name);
                if (fil.LastWriteTime >= start && fileStartTime <= end)
                {
                    TimeLine timeline = new TimeLine();
                    // The span starts at the later of start and the file's start; a file from
                    // 09:50 to 10:05 with start 10:00 gives 10:00 to 10:05.
                    if (start > fileStartTime)
                    {
                        timeline.startTime = start.ToUniversalTime();
                    }
                    else
                    {
                        timeline.startTime = fileStartTime.ToUniversalTime();
                    }

                    // The span ends at the earlier of end and the file's last write time.
                    if (end < fil.LastWriteTime)
                    {
                        timeline.endTime = end.ToUniversalTime();
                    }
                    else
                    {
                        timeline.endTime = fil.LastWriteTime.ToUniversalTime();
                    }
                    
                    timeLineList.Add(timeline);
                }

            }
            DirectoryInfo[] subDirs = di.GetDirectories();
            // Counts the hours between the start and end hours, dates included. 10:30 to 12:10
            // gives 2 and scans folders 10, 11 and 12. 23:00 to 01:00 the next day gives 2 and
            // scans folders 23, 00 and 01. A range of a day or more scans every hour folder once.
            int hour = (int)(new DateTime(end.Year, end.Month, end.Day, end.Hour, 0, 0) - new DateTime(start.Year, start.Month, start.Day, start.Hour, 0, 0)).TotalHours;
            // Hour folders are matched by name only, so on a range that crosses midnight, a day
            // folder's 00 or 01 folder may be read too; getMinuteTimeLine then drops files outside
            // start and end.
            foreach (DirectoryInfo hourdir in subDirs)
            {
                // A zero or negative hour count means start and end share an hour, or end is
                // earlier; only the folder for start's hour is read.
                if (hour <= 0)
                {
                    if (hourdir.Name == start.ToString("HH") || hourdir.Name == start.ToString("HH-00-00"))
                    {
                        getMinuteTimeLine(hourdir, start, end);
                    }
                }
                else
                {
                    // The loop stops at 23 so that no hour name is tested twice once the range
                    // reaches a day.
                    for (int i = 0; i <= Math.Min(hour, 23); i++)
                    {
                        if (hourdir.Name == start.AddHours(i).ToString("HH") || hourdir.Name == start.AddHours(i).ToString("HH-00-00"))
                        {
                            getMinuteTimeLine(hourdir, start, end);
                        }
                    }
                }
            }
            return timeLineList;
        }
        /// <summary>
        /// Merges the files of one hour folder into spans and appends them to the shared list. Each
        /// group starts at an anchor file; a file starting less than a minute after the anchor
        /// extends the group's end, and a later one closes the group and becomes the new anchor.
        /// Files starting 10:00:00, 10:00:40 and 10:01:10 give one span from 10:00:00 to the second
        /// file's end, then one from 10:01:10.
        /// </summary>
        private static void getMinuteTimeLine(DirectoryInfo hourdir, DateTime start, DateTime end)
        {
            // Ordered by last write time, so the first file's start becomes the initial anchor.
            List<FileInfo> fileList = hourdir.GetFiles().Where(f => !f.Name.Contains("_no")).OrderBy(fi => fi.LastWriteTime).ToList();
            if (fileList.Count == 0)
            {
                return;
            }
            TimeLine timeline = new TimeLine();
            // The anchor is taken before the empty-file and range checks, so it can be a file that
            // is skipped below.
            DateTime fileStartTime = VideoFileStartTime.GetVideoFileStartTime(fileList[0].Name);
            foreach (FileInfo fil in fileList)
            {
                // Empty files are skipped and never extend or start a span.
                if (fil.Length == 0)
                {
                    continue;
                }
                DateTime dt = VideoFileStartTime.GetVideoFileStartTime(fil.Name);
                // Only files that start within start and end are used.
                if (dt < start || dt > end)
                {
                    continue;
                }
                DateTime fileEndTime = fil.LastWriteTime;
                // The anchor file itself starts the span.
                if (dt == fileStartTime)
                {
                    timeline.startTime = fileStartTime.ToUniversalTime();
                    timeline.endTime = fileEndTime.ToUniversalTime();
                }
                else if (dt < fileStartTime.AddMinutes(1))
                {
                    timeline.endTime = fileEndTime.ToUniversalTime();
                }
                else
                {
                    // A group whose anchor lay outside the range still has startTime at
                    // DateTime.MinValue and is dropped here.
                    if (timeline.startTime != DateTime.MinValue)
                    {
                        timeLineList.Add(timeline);
                    }
                    fileStartTime = dt;
                    timeline = new TimeLine();
                    timeline.startTime = fileStartTime.ToUniversalTime();
                    timeline.endTime = fileEndTime.ToUniversalTime();
                }
            }
            // The last open group is added after the loop.
            if (timeline.startTime != DateTime.MinValue)
            {
                timeLineList.Add(timeline);
            }
        }

        /// <summary>
        /// Answers a GetCameraThumbnail request for the hour at CameraDate. It first sends video
        /// thumbnails from the day folder, then images from the hour folder named HH or HH-00-00,
        /// each as its own message. It then sends a closing message with isend True, zero size and
        /// empty content. The payload must carry CameraDate, clientToken and ReturnSets, and path
        /// must end with a separator because the day folder path is built by concatenation.
        /// </summary>
        public static void GetThumbnail(string payload, string dstCameraID, string srcViewerID, string path)
        {
            try
            {
                JObject messageJObject = JObject.Parse(payload);
                DateTime startTime = StringUtil.StrToDate(messageJObject["CameraDate"].ToString()).ToLocalTime();
                JObject resultJObject = new JObject();
                resultJObject["type"] = "GetCameraThumbnail";
                resultJObject["CameraDate"] = messageJObject["CameraDate"];
                string clientToken = messageJObject["clientToken"].ToString();
                string returnSets = messageJObject["ReturnSets"].ToString();
                // Without a day folder for that date, only the closing message is sent.
                if (Directory.Exists(path + startTime.ToString("yyyy-MM-dd") + "\\"))
                {
                    DirectoryInfo di = new DirectoryInfo(path + startTime.ToString("yyyy-MM-dd") + "\\");
                    getThumbnailList(di, payload, path, dstCameraID, srcViewerID);
                    // An error in one hour folder is logged and the remaining folders are still
                    // tried.
                    foreach (DirectoryInfo item in di.GetDirectories())
                    {
                        try
                        {
                            if (item.Name == startTime.ToString("HH") || item.Name == startTime.ToString("HH-00-00"))
                            {
                                getThumbnailList(item, payload, path, dstCameraID, srcViewerID, isImage: true);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogError(ex.Message);
                        }
                    }
                }
                // The closing message tells the viewer that no more thumbnails follow.
                resultJObject["clientToken"] = clientToken;
                resultJObject["isend"] = "True";
                resultJObject["width"] = "0";
                resultJObject["height"] = "0";
                resultJObject["ReturnSets"] = returnSets;
                JObject thumbnailJObject = new JObject();
                thumbnailJObject["content"] = "";
                thumbnailJObject["time"] = "";
                resultJObject["thumbnailInfo"] = thumbnailJObject;

                MainForm.CurrentMainForm.webRTCServer.OnSendMessage(JsonConvert.SerializeObject(resultJObject), dstCameraID, srcViewerID);
            }
            catch (Exception ex)
            {
                // On failure the same closing message is rebuilt from the payload, so the viewer
                // still gets isend True whenever the payload itself parses.
                LogUtil.LogError(ex);
                JObject messageJObject = JObject.Parse(payload);
                JObject resultJObject = new JObject();
                resultJObject["type"] = "GetCameraThumbnail";
                resultJObject["CameraDate"] = messageJObject["CameraDate"];
                resultJObject["clientToken"] = messageJObject["clientToken"].ToString();
                resultJObject["isend"] = "True";
                resultJObject["width"] = "0";
                resultJObject["height"] = "0";
                resultJObject["ReturnSets"] = messageJObject["ReturnSets"];
                JObject thumbnailJObject = new JObject();
                thumbnailJObject["content"] = "";
                thumbnailJObject["time"] = "";
                resultJObject["thumbnailInfo"] = thumbnailJObject;

                MainForm.CurrentMainForm.webRTCServer.OnSendMessage(JsonConvert.SerializeObject(resultJObject), dstCameraID, srcViewerID);
            }
        }

        /// <summary>
        /// Sends one message per thumbnail for files in di that overlap the hour from CameraDate,
        /// sized to fit the requested width and height. Videos use the matching jpg in the thumbs
        /// tree; with isImage the files are jpg images. The loop stops after ReturnSets messages
        /// unless ReturnSets is -1.
        /// </summary>
        private static void getThumbnailList(DirectoryInfo di, string payload, string path, string dstCameraID, string srcViewerID, bool isImage = false)
        {
            JObject messageJObject = JObject.Parse(payload);
            DateTime startTime = StringUtil.StrToDate(messageJObject["CameraDate"].ToString()).ToLocalTime();
            // The window is one hour from CameraDate; files must be written at or after its start
            // and begin before its end.
            DateTime endTime = startTime.AddHours(1);

            // Missing or non-numeric sizes become 0.
            int width = StringUtil.StrToInt(messageJObject["width"].ToString(), 0);
            int height = StringUtil.StrToInt(messageJObject["height"].ToString(), 0);

            string returnSets = messageJObject["ReturnSets"].ToString();
            // Spelled as FileInfo.FullName spells it, so that the Replace below finds it (Mono gives '/').
            path = new DirectoryInfo(path).FullName;
            // Root of the thumbs tree, for example D:\rec\thumbs\ for D:\rec\.
            string thumbpath = Path.Combine(path, "thumbs") + Path.DirectorySeparatorChar;
            JObject resultJObject = new JObject();
            resultJObject["type"] = "GetCameraThumbnail";
            resultJObject["CameraDate"] = messageJObject["CameraDate"];
            sendThumbnailCount = 0;
            string clientToken = messageJObject["clientToken"].ToString();
            // Replace turns the day folder into its sibling, for example D:\rec\2018-12-26 into
            // D:\rec\thumbs. Without it, video folders are skipped; image folders are not checked.
            if (!Directory.Exists(di.FullName.Replace(di.Name, "thumbs")) && !isImage)
            {
                return;
            }

            List<FileInfo> fileList = di.GetFiles().Where(f => !f.Name.Contains("_no")).OrderBy(fi => fi.LastWriteTime).ToList();
            // Starts at DateTime.MinValue so the first image is always sent.
            DateTime baseTime = DateTime.MinValue;
            if (fileList.Count > 0)
            {
                foreach (FileInfo fil in fileList)
                {
                    if (fil.Length == 0)
                    {
                        continue;
                    }
                    DateTime currentTime = VideoFileStartTime.GetVideoFileStartTime(fil.Name);
                    if (fil.LastWriteTime >= startTime && currentTime < endTime)
                    {
                        string imgpath = "";
                        if (fil.Name.Contains("jpg"))
                        {
                            // Images starting within a minute after the last sent image's write
                            // time are skipped, which thins images to about one per minute.
                            if (currentTime < baseTime.AddMinutes(1))
                            {
                                continue;
                            }
                            imgpath = fil.FullName;
                            baseTime = fil.LastWriteTime;
                        }
                        else
                        {
                            // The thumbnail mirrors the video under thumbs with a jpg extension,
                            // for example D:\rec\2018-12-26\a.mp4 becomes
                            // D:\rec\thumbs\2018-12-26\a.jpg.
                            imgpath = fil.FullName.Replace(path, thumbpath).Replace(".mp4", ".jpg").Replace(".wmv", ".jpg");
                            if (!File.Exists(imgpath))
                            {
                                // When no exact thumbnail exists, the thumbnail folder is made the
                                // current directory and its files are listed by write time.
                                Directory.SetCurrentDirectory(Directory.GetParent(imgpath).FullName);
                                DirectoryInfo directory = new DirectoryInfo(Directory.GetCurrentDirectory());
                                List<FileInfo> jpgs = directory.GetFiles().OrderBy(fi => fi.LastWriteTime).ToList();
                                if (fil.Length == 0)
                                {
                                    continue;
                                }
                                foreach (FileInfo jpgfile in jpgs)
                                {
                                    // The first jpg created 0 to 10 minutes after the video's
                                    // creation time is used in place of the exact thumbnail.
                                    if (jpgfile.CreationTime - fil.CreationTime >= TimeSpan.FromMinutes(0) && jpgfile.CreationTime - fil.CreationTime <= TimeSpan.FromMinutes(10))
                                    {
                                        imgpath = jpgfile.FullName;
                                        break;
                                    }
                                }
                            }
                        }

                        Bitmap img = new Bitmap(imgpath);
                        Bitmap bitmap = img;
                        // The aspect ratio sets the fitted size: w is the height that matches the
                        // requested width, and h is the width that matches the requested height.
                        float ratio = img.Width * 1.0f / img.Height;
                        int w = StringUtil.StrToInt((width / ratio).ToString("0"), 0);
                        int h = StringUtil.StrToInt((ratio * height).ToString("0"), 0);
                        // For a 1920x1080 image and a 320x320 request, w is 180 and h is 569, so
                        // height becomes 180 and width stays 320. Width and height are not reset
                        // inside the loop, so each later thumbnail fits the box left by the one
                        // before.
                        if (w <= height)
                        {
                            height = w;
                        }
                        if (h <= width)
                        {
                            width = h;
                        }
                        // Odd sizes are rounded down to even, so 321 becomes 320.
                        if (width % 2 == 1)
                        {
                            width--;
                        }
                        if (height % 2 == 1)
                        {
                            height--;
                        }
                        Image image = ImageUtil.ImageResize(bitmap, StringUtil.StrToInt(width, 0), StringUtil.StrToInt(height, 0));
                        int w1 = image.Width;
                        int h1 = image.Height;
                        // The resized image is encoded as JPEG into memory and sent
                        // base64-encoded.
                        MemoryStream ms = new MemoryStream();
                        image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        byte[] arr = new byte[ms.Length];
                        ms.Position = 0;
                        ms.Read(arr, 0, (int)ms.Length);
                        ms.Close();
                        image.Dispose();
                        img.Dispose();
                        string str = Convert.ToBase64String(arr);
                        JObject thumbnailJObject = new JObject();
                        thumbnailJObject["content"] = str;
                        // The time is the file's start in UTC with seven fraction digits.
                        thumbnailJObject["time"] = currentTime.ToUniversalTime().ToString("MM/dd/yyyy HH:mm:ss.fffffff");
                        resultJObject["width"] = w1.ToString();
                        resultJObject["height"] = h1.ToString();
                        resultJObject["clientToken"] = clientToken;
                        resultJObject["ReturnSets"] = returnSets;
                        resultJObject["isend"] = "False";
                        resultJObject["thumbnailInfo"] = thumbnailJObject;
                        MainForm.CurrentMainForm.webRTCServer.OnSendMessage(JsonConvert.SerializeObject(resultJObject), dstCameraID, srcViewerID);
                        sendThumbnailCount++;
                        // A ReturnSets of 0, or one that is not a number, converts to 0 and stops
                        // the loop after the first message.
                        if (returnSets != "-1" && sendThumbnailCount >= StringUtil.StrToInt(returnSets, 0))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When either list is empty, the other list is returned as it is, with no duplicates
        /// removed and no sorting. Otherwise both are joined and reduced by timeLinesRemove.
        /// </summary>
        public static List<TimeLine> GetTotalTimeLine(List<TimeLine> videoTimeLineList, List<TimeLine> imageTimeLineList, string unit)
        {
            if (videoTimeLineList.Count == 0)
            {
                return imageTimeLineList;
            }
            if (imageTimeLineList.Count == 0)
            {
                return videoTimeLineList;

            }
            List<TimeLine> totalTimeLine = videoTimeLineList.Concat(imageTimeLineList).ToList();
            return timeLinesRemove(totalTimeLine, unit);
        }

        /// <summary>
        /// For alldays or 1day, keeps the first entry of each day; for 60mins, the first entry of
        /// each hour. Any other unit keeps every entry. The result is sorted by startTime. Days and
        /// hours are read from the stored startTime, which the builders set in UTC.
        /// </summary>
        public static List<TimeLine> timeLinesRemove(List<TimeLine> totalTimeLine, string unit)
        {
            List<TimeLine> totalList = new List<TimeLine>();
            try
            {
                // Each entry is compared only with entries before it, so the first one of a day or
                // hour wins.
                for (int i = 0; i < totalTimeLine.Count; i++)
                {
                    bool isexist = false;
                    for (int j = 0; j < i; j++)
                    {
                        if (unit == "alldays" || unit == "1day")
                        {
                            if (totalTimeLine[i].startTime.ToString("yyyy-MM-dd") != totalTimeLine[j].startTime.ToString("yyyy-MM-dd"))
                                continue;

                            isexist = true;
                            break;
                        }
                        else if (unit == "60mins")
                        {
                            if (totalTimeLine[i].startTime.ToString("yyyy-MM-dd HH") == totalTimeLine[j].startTime.ToString("yyyy-MM-dd HH"))
                            {
                                isexist = true;
                                break;
                            }

                        }
                    }
                    if (isexist == false)
                    {
                        totalList.Add(totalTimeLine[i]);

                    }
                }
            }
            catch (Exception ex)
            {
                // Entries kept before an error are still sorted and returned.
                LogUtil.LogError(ex);
            }

            totalList = totalList.OrderBy(fi => fi.startTime).ToList();
            return totalList;
        }

        /// <summary>
        /// Lists files last written after viewTime, for playback. Files directly in a day folder
        /// are timed by the start in their name, while files in hour folders are timed by their
        /// last write time. A folder that fails is logged and the scan goes on.
        /// </summary>
        public static List<PlayList> LocalFilePlayList(string path, DateTime viewTime)
        {
            List<PlayList> playList = new List<PlayList>();
            if (!Directory.Exists(path))
            {
                return playList;
            }
            var baseTime = viewTime;
            var directory = new DirectoryInfo(path);
            DirectoryInfo[] subDirectories = directory.GetDirectories();

            foreach (DirectoryInfo item in subDirectories)
            {
                try
                {
                    if (item.Name.Contains("grabs") || item.Name.Contains("thumbs"))
                    {
                        continue;
                    }
                    DateTime tt = DateTime.ParseExact(item.Name, "yyyy-MM-dd", CultureInfo.CurrentCulture);
                    // Days that ended before viewTime are skipped: the 2018-12-26 folder ends at
                    // 2018-12-27 00:00.
                    if ((tt.AddHours(24) < viewTime))
                    {
                        continue;
                    }
                    foreach (FileInfo fil in item.GetFiles().OrderBy(fi => fi.LastWriteTime).ToList())
                    {
                        if (!fil.Name.Contains("_no") && fil.LastWriteTime > baseTime)
                        {
                            DateTime dt = VideoFileStartTime.GetVideoFileStartTime(fil.Name);
                            PlayList video = new PlayList();
                            video.path = fil.FullName;
                            video.playTime = dt;
                            playList.Add(video);
                        }
                    }
                    var dirs = item.GetDirectories();
                    // Hour folders are put in order first, so their files follow the folder order.
                    CompareList.OrderByFolderHour(ref dirs);
                    foreach (DirectoryInfo dir in dirs)
                    {
                        List<FileInfo> fileList = dir.GetFiles().OrderBy(fi => fi.LastWriteTime).ToList();
                        if (fileList.Count > 0)
                        {
                            foreach (FileInfo fil in fileList)
                            {
                                if (!fil.Name.Contains("_no") && fil.LastWriteTime > baseTime)
                                {
                                    PlayList video = new PlayList();
                                    video.path = fil.FullName;
                                    video.playTime = fil.LastWriteTime;
                                    playList.Add(video);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex.Message);
                }
            }
            return playList;
        }

        /// <summary>
        /// When either list is empty, the other list is returned unsorted; otherwise both are
        /// joined and sorted by playTime.
        /// </summary>
        public static List<PlayList> GetTotalPlayList(List<PlayList> videoList, List<PlayList> imageList)
        {
            if (videoList.Count == 0)
            {
                return imageList;
            }
            if (imageList.Count == 0)
            {
                return videoList;

            }
            List<PlayList> result = videoList.Concat(imageList).ToList().OrderBy(fi => fi.playTime).ToList();
            return result;
        }

        /// <summary>
        /// Finds the latest video or image starting at or before fileTime and sends that time to
        /// the viewer, through the user entry for the key srcViewerID plus dstCameraID and through
        /// UpdateRemotePlayTime. When neither folder exists, or nothing matches,
        /// SendSyncVideoProgressByRemote is also called with the requested time.
        /// </summary>
        public static void SearchHistoryFile(string videopath, string imagepath, string dstCameraID, string srcViewerID, string fileTime, CameraStatus camerastatus)
        {
            try
            {
                DateTime time = StringUtil.StrToDate(fileTime).ToLocalTime();
                DateTime videoTime = DateTime.MinValue;
                DateTime imageTime = DateTime.MinValue;
                if (!Directory.Exists(videopath) && !Directory.Exists(imagepath))
                {
                    //没有图片和视频
                    MainForm.CurrentMainForm.webRTCServer.SendSyncVideoProgressByRemote(time, "1", dstCameraID, srcViewerID, "2",
                         "1", camerastatus);
                    return;
                }
                // Shared by the video and image searches, so a match in either one counts as
                // found.
                Boolean isFind = false;
                if (Directory.Exists(videopath))
                {
                    //视频
                    DirectoryInfo Dirdinfo = new DirectoryInfo(videopath);
                    DirectoryInfo[] diinfos = Dirdinfo.GetDirectories();
                    if (diinfos.Length > 0)
                    {
                        // Folders are visited in the order SortAsFolderCreationTime leaves them.
                        MainForm.CurrentMainForm.webRTCServer.SortAsFolderCreationTime(ref diinfos);
                    }
                    foreach (DirectoryInfo diinfo in diinfos)
                    {
                        //判断是不是回放的文件夹
                        try
                        {
                            DateTime dt = StringUtil.StrToDate(diinfo.Name);
                            if (diinfo.Name.Contains("grabs") || diinfo.Name.Contains("thumbs"))
                            {
                                continue;
                            }

                            // Newest files come first, so the first file that starts at or before
                            // the time is taken.
                            List<FileInfo> fileList = diinfo.GetFiles().Where(f => !f.Name.Contains("_no")).OrderByDescending(fi => fi.LastWriteTime).ToList();
                            for (int i = 0; i < fileList.Count; i++)
                            {
                                DateTime FileTime = VideoFileStartTime.GetVideoFileStartTime(fileList[i].Name);
                                if (FileTime <= time)
                                {
                                    isFind = true;
                                    videoTime = FileTime;
                                    break;
                                }
                            }
                            // The first day folder with a match ends the video search.
                            if (isFind)
                            {
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            LogUtil.LogError(e.Message);
                        }
                    }
                }

                if (Directory.Exists(imagepath))
                {
                    //图片
                    DirectoryInfo Dirdinfo = new DirectoryInfo(imagepath);
                    DirectoryInfo[] diinfos = Dirdinfo.GetDirectories();
                    if (diinfos.Length > 0)
                    {
                        MainForm.CurrentMainForm.webRTCServer.SortAsFolderCreationTime(ref diinfos);
                    }
                    int count = 0;
                    foreach (DirectoryInfo diinfo in diinfos)
                    {
                        //判断是不是回放的文件夹
                        try
                        {
                            DateTime dt = StringUtil.StrToDate(diinfo.Name);
                            if (diinfo.Name.Contains("grabs") || diinfo.Name.Contains("thumbs"))
                            {
                                continue;
                            }

                            DirectoryInfo[] diinfos1 = diinfo.GetDirectories();
                            MainForm.CurrentMainForm.webRTCServer.SortAsFolderCreationTime(ref diinfos1);
                            foreach (DirectoryInfo climb in diinfos1)
                            {
                                List<FileInfo> fileList = climb.GetFiles().Where(f => !f.Name.Contains("_no")).OrderByDescending(fi => fi.LastWriteTime).ToList();
                                for (int i = 0; i < fileList.Count; i++)
                                {
                                    DateTime FileTime = VideoFileStartTime.GetVideoFileStartTime(fileList[i].Name);
                                    // Both this check and the next compare against the requested
                                    // local time.
                                    if (FileTime <= StringUtil.StrToDate(fileTime).ToLocalTime())
                                    {
                                        if (FileTime <= time)
                                        {
                                            isFind = true;
                                            if (FileTime > imageTime)
                                            {
                                                imageTime = FileTime;
                                            }
                                            // The latest match is kept in imageTime. Matches are counted
                                            // across all hour folders, and the search stops at the
                                            // tenth.
                                            count++;
                                        }
                                        if (count >= 10)
                                        {
                                            break;
                                        }
                                    }
                                }

                                if (count >= 10)
                                {
                                    break;
                                }
                            }
                            if (count >= 10)
                            {
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            LogUtil.LogError(e.Message);
                        }
                    }
                }

                // The later of the two times is used. When neither search found a file, the
                // requested time is kept and reported below.
                if (isFind)
                {
                    time = videoTime > imageTime ? videoTime : imageTime;
                }
                //给debug栏增加本地时间
                if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(srcViewerID + dstCameraID.ToString()))
                {
                    MainForm.CurrentMainForm.webRTCServer.UserList[srcViewerID + dstCameraID.ToString()].
                         OnChangeLocalPlayTime(time);
                }
                //更新远程画面的同步远程回放时间
                MainForm.CurrentMainForm.webRTCServer.UpdateRemotePlayTime(srcViewerID + dstCameraID.ToString(), time.ToUniversalTime().ToString(), true);

                // Only when nothing was found is the progress message sent, with the requested
                // time.
                if (!isFind)
                {
                    //没有找到的情况
                    MainForm.CurrentMainForm.webRTCServer.SendSyncVideoProgressByRemote(time, "1", dstCameraID, srcViewerID, "2",
                         "1", camerastatus);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
