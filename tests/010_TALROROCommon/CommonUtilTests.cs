/*
 * Checks the shared utility helpers by example: conversions with fallbacks, elapsed-time
 * comparisons, XML serialization and SOAP node lookup, AES and RSA-wrapped file encryption,
 * dictionary lookups, URL escaping, logging, SafeBitmap cloning and disposal, recursive copying
 * and the password policy. Each test pins down edge cases such as null, empty or unparseable input
 * and exact boundaries.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using TALRORO.Common.Util;
using TALRORO.Common.Util.Encryption;
using Xunit;

namespace Tests.CommonTests
{
    public class CommonUtilTests
    {
        [Fact]
        public void ConversionsFallBackToTheirDefault()
        {
            Assert.Equal(12, StringUtil.StrToInt("12", 0));
            // Text that cannot be parsed yields the supplied default rather than an exception.
            Assert.Equal(7, StringUtil.StrToInt("abc", 7));
            Assert.Equal(600, StringUtil.StrToInt(null, 600));
            // A non-string input is converted with rounding: 12.6 becomes 13, not 12.
            Assert.Equal(13, StringUtil.StrToInt(12.6, 0));
            Assert.Equal(2L, StringUtil.StrToLong(null, 2));
            Assert.Equal(120d, StringUtil.StrToDouble("", 120));
            Assert.True(StringUtil.StrToBool("1", false));
            Assert.True(StringUtil.StrToBool("True", false));
            // Only recognised true values such as "1" or "True" count. Anything else falls back to
            // the default.
            Assert.False(StringUtil.StrToBool("maybe", false));
            Assert.Equal(new[] { 2, 3 }, StringUtil.StrToIntArray("2,3", ','));
            // An empty string gives an empty array, not a single zero.
            Assert.Empty(StringUtil.StrToIntArray("", ','));
        }

        [Fact]
        public void DatesAreReadFromNamesAndServerText()
        {
            Assert.Equal(new DateTime(2020, 1, 2), StringUtil.StrToDate("2020-01-02"));
            // "12-30-05" becomes "12:30:05" and is read as a time of day, so the hour and minute
            // come out as 12:30.
            Assert.Equal("12:30", StringUtil.StrToDate("12-30-05".Replace("-", ":")).ToString("HH:mm"));
            // A name that is not a date gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, StringUtil.StrToDate("thumbs"));
            // The text is month-first with AM/PM. The result keeps the clock value as written and
            // is only tagged as Utc.
            DateTime utc = StringUtil.UTCStringFullToDate("12/31/2020 11:59:59 PM");
            Assert.Equal(new DateTime(2020, 12, 31, 23, 59, 59), utc);
            Assert.Equal(DateTimeKind.Utc, utc.Kind);
        }

        [Fact]
        public void TimeSpansCountOnlyWhenMoreThanTheLimit()
        {
            // A start 121 s ago exceeds a 120 s limit, while one 100 s ago does not.
            Assert.True(DateTimeUtil.TotalSceondMoreThan(120, DateTime.Now.AddSeconds(-121)));
            Assert.False(DateTimeUtil.TotalSceondMoreThan(120, DateTime.Now.AddSeconds(-100)));
            Assert.True(DateTimeUtil.TotalMinutesMoreThan(1, DateTime.Now.AddMinutes(-2)));
            // DateTime.MinValue as the start exceeds any such limit.
            Assert.True(DateTimeUtil.TotalMillSceondsMoreThan(100, DateTime.MinValue));
            DateTime now = DateTime.Now;
            // Exactly 100 ms apart is not "more than" 100, but 101 ms is, so the comparison is
            // strict. A fixed now avoids drift between calls.
            Assert.False(DateTimeUtil.TotalMillSceondsMoreThan(100, now, now.AddMilliseconds(-100)));
            Assert.True(DateTimeUtil.TotalMillSceondsMoreThan(100, now, now.AddMilliseconds(-101)));
        }

        /// <summary>
        /// A public type with public fields, which is the shape the XML round trip writes and
        /// reads.
        /// </summary>
        public class Settings
        {
            public string Name;
            public int RunTimes;
        }

        [Fact]
        public void XmlRoundTripAndMissingFile()
        {
            // The Guid folder is not created here, so SaveXml has to create the missing directory.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "config.xml");
            XMLUtil.SaveXml(typeof(Settings), new Settings { Name = "a", RunTimes = 3 }, path, FileMode.Create);
            Settings read = (Settings)XMLUtil.ReadXml(typeof(Settings), path, FileMode.Open);
            Assert.Equal("a", read.Name);
            Assert.Equal(3, read.RunTimes);
            File.WriteAllText(path, "<broken");
            // Malformed XML and a missing file both give null instead of throwing.
            Assert.Null(XMLUtil.ReadXml(typeof(Settings), path, FileMode.Open));
            Assert.Null(XMLUtil.ReadXml(typeof(Settings), path + ".none", FileMode.Open));
        }

        [Fact]
        public void SoapReplyIsWalkedWhateverItsPrefixes()
        {
            XmlDocument doc = new XmlDocument();
            // The elements carry the s: and tt: prefixes, while the search paths below use bare
            // local names.
            doc.LoadXml("<s:Envelope xmlns:s='http://www.w3.org/2003/05/soap-envelope' xmlns:tt='urn:t'><s:Body>"
                + "<s:Fault><s:Code><s:Value>s:Sender</s:Value><s:Subcode><s:Value>ter:NotAuthorized</s:Value></s:Subcode></s:Code></s:Fault>"
                + "<tt:Resolution><tt:Width>640</tt:Width></tt:Resolution></s:Body></s:Envelope>");
            Assert.Equal("ter:NotAuthorized", XMLUtil.SearchNodeByPath(doc, "Envelope/Body/Fault/Code/Subcode/Value").InnerText);
            // A path step that matches nothing gives null.
            Assert.Null(XMLUtil.SearchNodeByPath(doc, "Envelope/Body/Missing"));
            // SearchNode finds Resolution below Body, not only at the top. The next lookup then
            // walks a path relative to that node.
            XmlNode res = XMLUtil.SearchNode(doc, "Resolution");
            Assert.Equal("640", XMLUtil.SearchNodeByPath(res, "Width").InnerText);
        }

        [Fact]
        public void AesRoundTripNeedsTheSameKey()
        {
            // The non-ASCII character checks that the text encoding survives the round trip.
            string cipher = AES.EncryptString("pässword", "ENCRYPTION_KEY_PLACEHOLDER");
            Assert.NotEqual("pässword", cipher);
            Assert.Equal("pässword", AES.DecryptString(cipher, "ENCRYPTION_KEY_PLACEHOLDER"));
            string wrong = null;
            // A wrong key may either throw or return garbage. Both are accepted, as long as the
            // plaintext is not recovered.
            try { wrong = AES.DecryptString(cipher, "other"); } catch (Exception) { }
            Assert.NotEqual("pässword", wrong);
        }

        [Fact]
        public void DictFileGivesValuesResourcesAndFallbacks()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, "<?xml version='1.0' encoding='utf-8'?><dict><value key='host'>127.0.0.1</value>"
                + "<resource key='API.Error'>Error</resource></dict>");
            DictFile dict = DictFile.Read(path);
            Assert.Equal("127.0.0.1", dict.GetValue("host"));
            Assert.Equal("Error", dict.GetResource("API.Error"));
            // Values and resources are separate lookups, so a key stored as a resource is not
            // found by GetValue.
            Assert.Null(dict.GetValue("API.Error"));
            Assert.Equal("def", DictUtil.GetValueWithDefault("No.Such.Key", "def"));
            // For a missing resource the key itself comes back, while a missing value gives the
            // supplied default.
            Assert.Equal("No.Such.Key", DictUtil.GetResource("No.Such.Key"));
        }

        [Fact]
        public void EscapedPairFillsBothPlaceholders()
        {
            // The two-argument EscapeDataString result is passed as Format's argument array,
            // filling both {0} and {1}. A space becomes %20 and & becomes %26.
            Assert.Equal("username=a%20b&password=p%26w", string.Format("username={0}&password={1}", UriUtil.EscapeDataString("a b", "p&w")));
        }

        [Fact]
        public void LogLinesGoToInfoAndErrorFiles()
        {
            // A unique stamp lets the check find this run's lines in log files that other runs
            // share.
            string stamp = Guid.NewGuid().ToString("N");
            LogUtil.LogInfo("info " + stamp);
            LogUtil.LogError(new InvalidOperationException("error " + stamp));
            Assert.Contains("info " + stamp, File.ReadAllText(LogUtil.GetLogFile((int)enuLogType.Information)));
            Assert.Contains("error " + stamp, File.ReadAllText(LogUtil.GetLogFile((int)enuLogType.Error)));
        }

        [Fact]
        public void SafeBitmapCloneOwnsItsPixelsAndDisposeTwiceIsSafe()
        {
            // The clone is taken before the red pixel is set, so an unchanged copy shows it has
            // pixels of its own.
            var safe = new SafeBitmap(new Bitmap(4, 3));
            SafeBitmap copy = safe.Clone();
            safe.LockandExecute(() => safe.Bitmap.SetPixel(0, 0, Color.Red));
            safe.Dispose();
            // A second Dispose must not throw, and after disposal LockandExecute skips its action.
            safe.Dispose();
            bool ran = false;
            safe.LockandExecute(() => ran = true);
            Assert.False(ran);
            // A new Bitmap starts as transparent black, ARGB (0,0,0,0).
            Assert.Equal(Color.FromArgb(0, 0, 0, 0).ToArgb(), copy.Bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(4, copy.Bitmap.Width);
            copy.Dispose();
        }

        [Fact]
        public void CopyAllFilesKeepsExistingFilesUnlessOverwriting()
        {
            string src = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string dst = src + "_dst";
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.xml"), "new");
            File.WriteAllText(Path.Combine(src, "sub", "b.xml"), "b");
            Directory.CreateDirectory(dst);
            File.WriteAllText(Path.Combine(dst, "a.xml"), "user");
            // With the fourth flag false, the existing a.xml keeps "user" while the missing
            // sub/b.xml is still copied. The second call sets the flag true and overwrites.
            FileSystemUtil.CopyAllFiles(src, dst, true, false, true, default(FileAttributes));
            Assert.Equal("user", File.ReadAllText(Path.Combine(dst, "a.xml")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(dst, "sub", "b.xml")));
            FileSystemUtil.CopyAllFiles(src, dst, true, true, true, 0);
            Assert.Equal("new", File.ReadAllText(Path.Combine(dst, "a.xml")));
            // The paths are parsed on backslashes. A trailing separator is ignored, and the parent
            // of a top-level folder is "\".
            Assert.Equal("\\A", FileSystemUtil.GetParnetFolderPath("\\A\\B\\"));
            Assert.Equal("\\", FileSystemUtil.GetParnetFolderPath("\\A"));
        }

        [Fact]
        public void WeakPasswordsAreRefused()
        {
            // WeakReason returns a reason for each refused password and null for an accepted one.
            // The refused cases include one containing the user name and one built on a common
            // word.
            Assert.NotNull(PasswordPolicy.WeakReason("bob", "bob1234"));
            Assert.NotNull(PasswordPolicy.WeakReason("bob", "password1"));
            Assert.NotNull(PasswordPolicy.WeakReason("", "aaaabbbb"));
            Assert.Null(PasswordPolicy.WeakReason("bob", "Tr4ck-Gl1de"));
        }

        [Fact]
        public void FileEncryptionRoundTripWithAnRsaKeyPair()
        {
            string pub, priv;
            using (var rsa = new System.Security.Cryptography.RSACryptoServiceProvider(1024))
            {
                // The public key goes in as Base64 of its XML, while the private key is plain XML.
                // Encrypt, EncryptXMLKey and Decrypt each take the form shown here.
                pub = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(rsa.ToXmlString(false)));
                priv = rsa.ToXmlString(true);
            }
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "video bytes");
            FileEncryption.Encrypt(file, file + ".enc3", pub);
            // The plaintext must not appear anywhere in the encrypted file.
            Assert.DoesNotContain("video", File.ReadAllText(file + ".enc3"));
            FileEncryption.Decrypt(file + ".enc3", file + ".out", priv);
            Assert.Equal("video bytes", File.ReadAllText(file + ".out"));
            Assert.Equal("key", RSA.DecryptXMLKey(priv, RSA.EncryptXMLKey(pub, "key")));
        }
    }
}
