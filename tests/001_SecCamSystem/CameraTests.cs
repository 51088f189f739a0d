using System;
using System.IO;
using System.Xml.Serialization;
using SecCamSystem;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using Xunit;

namespace Tests.CameraTests
{
    public class CameraTests
    {
        [Fact]
        public void RecordingStartTimeIsReadBackFromItsName()
        {
            var start = new DateTime(2021, 3, 4, 5, 6, 7);
            // Names as the recorder makes them: clips carry whole seconds, snapshots milliseconds.
            Assert.Equal(start, VideoFileStartTime.GetVideoFileStartTime("Alarm_motion_" + start.ToString("yyyy-MM-dd_HH-mm-ss") + ".mp4"));
            Assert.Equal(start, VideoFileStartTime.GetVideoFileStartTime("Periodical_2021-03-04_05-06-07_local_no.mp4"));
            Assert.Equal(start.AddMilliseconds(123), VideoFileStartTime.GetVideoFileStartTime("Alarm_2021-03-04_05-06-07.123.jpg"));
            Assert.Equal(DateTime.MinValue, VideoFileStartTime.GetVideoFileStartTime("thumbs"));
            Assert.Equal(DateTime.MinValue, VideoFileStartTime.GetVideoFileStartTime("2021-13-40_05-06-07.mp4"));
        }

        private static objectsCameraScheduleEntry Entry(string days, string start, string stop, bool active = true)
        {
            return new objectsCameraScheduleEntry { daysofweek = days, start = start, stop = stop, active = active, EventContent = "" };
        }

        [Fact]
        public void ScheduleCoversItsDaysAndRunsPastMidnight()
        {
            var cw = new CameraWindow(new objectsCamera(), false);
            var weekdays = Entry("1,2,3,4,5", "08:00", "17:00");
            var monday = new DateTime(2024, 1, 1); // a Monday
            Assert.True(cw.TimeInSchedule(weekdays, monday.AddHours(8)));
            Assert.False(cw.TimeInSchedule(weekdays, monday.AddHours(17)));
            Assert.False(cw.TimeInSchedule(weekdays, monday.AddDays(5).AddHours(10)));

            var fridayNight = Entry("5", "22:00", "06:00");
            var friday = monday.AddDays(4);
            Assert.True(cw.TimeInSchedule(fridayNight, friday.AddHours(23)));
            Assert.True(cw.TimeInSchedule(fridayNight, friday.AddDays(1).AddHours(5).AddMinutes(59)));
            Assert.False(cw.TimeInSchedule(fridayNight, friday.AddDays(1).AddHours(6)));
            Assert.False(cw.TimeInSchedule(fridayNight, friday.AddHours(21)));
            Assert.False(cw.TimeInSchedule(Entry("5", "late", "06:00"), friday.AddHours(23)));
        }

        [Fact]
        public void NextScheduleIsTheNearestActiveStartAndSwitchesRecording()
        {
            var oc = new objectsCamera();
            var cw = new CameraWindow(oc, false);
            var mondayMorning = Entry("1", "08:00", "09:00");
            var tuesday = Entry("2", "07:00", "09:00");
            var sundayOff = Entry("0", "13:00", "14:00", active: false);
            oc.schedule.entries = new[] { tuesday, sundayOff, mondayMorning };
            var saturdayNoon = new DateTime(2024, 1, 6, 12, 0, 0);
            Assert.Same(mondayMorning, cw.GetNextSchedule(saturdayNoon));
            Assert.Same(tuesday, cw.GetNextSchedule(saturdayNoon.AddDays(2)));

            // An active schedule lets recording run only inside a recording entry.
            oc.schedule.active = true;
            oc.schedule.entries = new objectsCameraScheduleEntry[0];
            Assert.False(cw.IsEnableRecord);
            oc.schedule.entries = new[] { Entry("0,1,2,3,4,5,6", "00:00", "00:00") };
            Assert.True(cw.IsEnableRecord);
            Assert.Equal("1", cw.recordInSchedule);
            oc.settings.IsOpenRecord = false;
            Assert.False(cw.IsEnableRecord);
        }

        [Fact]
        public void ObjectsXmlRoundTrip()
        {
            var oc = new objectsCamera { id = 7, width = 320 };
            oc.name = "Door";
            oc.settings.videosourcestring = "rtsp://127.0.0.1:554/main";
            oc.detector.imagewidthField = 640;
            oc.disablelive = true;
            oc.detector.motionzones = new[] { new objectsCameraDetectorZone { left = 10, top = 20, width = 30, height = 40 } };
            oc.schedule.entries = new[] { Entry("1,2", "08:00", "17:00") };
            var mic = new objectsMicrophone { id = 3, name = "Mic" };
            mic.settings.sourcename = "USB Audio";
            var doc = new objects { cameras = new[] { oc }, microphones = new[] { mic } };

            var serializer = new XmlSerializer(typeof(objects));
            var text = new StringWriter();
            serializer.Serialize(text, doc);
            Assert.Contains("<objects", text.ToString());
            var back = (objects)serializer.Deserialize(new StringReader(text.ToString()));

            objectsCamera c = Assert.Single(back.cameras);
            Assert.Equal("Door", c.name);
            Assert.Equal(oc.id, c.id);
            Assert.Equal("rtsp://127.0.0.1:554/main", c.settings.videosourcestring);
            Assert.Equal(-1, c.settings.micpair);
            Assert.Equal(640, c.detector.imagewidth);
            Assert.True(c.disableliveField);
            Assert.Equal(30, Assert.Single(c.detector.motionzones).width);
            Assert.Equal("17:00", Assert.Single(c.schedule.entries).stop);
            Assert.Equal(oc.localRecorder.MaxRecordtime, c.localRecorder.MaxRecordtime);
            Assert.Equal("USB Audio", Assert.Single(back.microphones).settings.sourcename);
        }
    }
}
