using System;
using SecCamSystem;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using Xunit;

namespace Tests.CameraTests
{
    public class CameraTests
    {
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
    }
}
