/*
 * Writes one info entry and one error entry through WindowsLog, then looks for both texts in the
 * files Mono keeps under the configured directory.
 */
using System;
using System.IO;
using System.Linq;
using ServiceSharedInterface;
using Xunit;

namespace Tests.ServiceSharedInterfaceTests
{
    public class WindowsLogTests
    {
        // Mono writes the event log to files when MONO_EVENTLOG_TYPE=local:<dir>; .ci/run sets it.
        [Fact]
        public void WriteInfoLogAndWriteErrorLogWriteEntries()
        {
            string type = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            Assert.True(type != null && type.StartsWith("local:"), "MONO_EVENTLOG_TYPE=local:<dir> is not set");
            string dir = type.Substring("local:".Length);
            // A fresh GUID keeps these entries apart from those left by earlier runs in the same
            // directory.
            string stamp = Guid.NewGuid().ToString("N");

            WindowsLog.WriteInfoLog("info " + stamp);
            WindowsLog.WriteErrorLog("error " + stamp);

            // Every file under the directory is read, at any depth, so the check does not depend
            // on how the log lays out its files.
            var texts = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(File.ReadAllText).ToList();
            Assert.Contains(texts, t => t.Contains("info " + stamp));
            Assert.Contains(texts, t => t.Contains("error " + stamp));
        }
    }
}
