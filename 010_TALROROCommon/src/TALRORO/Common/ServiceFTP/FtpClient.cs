using FluentFTP;

namespace TALRORO.FluentFTPExtended
{
    /// <summary>
    /// The FTP client of the upload service: FluentFTP's client with the program's own switches.
    /// </summary>
    public class FtpClient : FluentFTP.FtpClient
    {
        public FtpClient(string host, int port, string user, string pass)
            : base(host, port, user, pass)
        {
        }

        /// <summary>Explicit TLS (AUTH TLS) when true, plain FTP when false.</summary>
        public bool useSSL
        {
            get { return EncryptionMode != FtpEncryptionMode.None; }
            set { EncryptionMode = value ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None; }
        }

        /// <summary>
        /// Sets a remote file's modification time. <paramref name="timeAndFile"/> is
        /// "yyyyMMddHHmmss name" (UTC), the name relative to the working directory. MFMT is tried
        /// first, then the MDTM form with a time argument that some servers take instead.
        /// </summary>
        public void ChangeModifyTime(string timeAndFile)
        {
            FtpReply reply = Execute("MFMT " + timeAndFile);
            if (!reply.Success)
            {
                reply = Execute("MDTM " + timeAndFile);
            }
            if (!reply.Success)
            {
                throw new FtpCommandException(reply);
            }
        }
    }
}
