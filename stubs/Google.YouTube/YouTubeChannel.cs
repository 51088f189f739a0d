// Stand-in for the YouTube upload service. A channel is a local folder (ChannelFolder\<user>):
// an upload copies the video there under a new id and writes its details beside it as <id>.xml.
using System;
using System.IO;
using System.Xml.Linq;

namespace Google.YouTube
{
    public class YouTubeChannel
    {
        /// <summary>Where the channels are kept.</summary>
        public static string ChannelFolder = Path.Combine(Path.GetTempPath(), "YouTubeChannels");

        private readonly string user;

        public YouTubeChannel(string user, string password, string developerKey)
        {
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            {
                throw new UnauthorizedAccessException("A YouTube user name and password are needed.");
            }
            this.user = user;
        }

        /// <summary>Uploads the video; returns its id.</summary>
        public string Upload(string file, string title, string description, string tags, string category, bool isPublic)
        {
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("The video to upload does not exist.", file);
            }
            string folder = Path.Combine(ChannelFolder, user);
            Directory.CreateDirectory(folder);
            string id = Guid.NewGuid().ToString("N").Substring(0, 11);
            File.Copy(file, Path.Combine(folder, id + Path.GetExtension(file)));
            new XElement("video",
                new XAttribute("id", id),
                new XElement("title", title ?? ""),
                new XElement("description", description ?? ""),
                new XElement("tags", tags ?? ""),
                new XElement("category", category ?? ""),
                new XElement("public", isPublic),
                new XElement("uploaded", DateTime.UtcNow.ToString("o"))).Save(Path.Combine(folder, id + ".xml"));
            return id;
        }
    }
}
